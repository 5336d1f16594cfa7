/*
 * Keeps a folder of per-language string files and reads translated text from the selected one.
 * Each file is an INI-style text file in which every term is its own section holding a String key.
 * Construction records the folder, the extra terms and the software version, then UpdateLanguages
 * creates English.txt if it is absent and passes every .txt file through SaveLangFile.
 * SaveLangFile adds missing term sections with English defaults when the file's stored version is
 * older than the software's. SetLanguage picks a file from the list built by GetLangList, and
 * GetString reads terms through the IniFile kept in m_CurINI, which DeSelectLanguage closes before
 * each reload.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LanguageTool
{
    /// <summary>
    /// Each instance owns one language folder and one current language; the term tables are static
    /// and shared by all instances.
    /// </summary>
    public class MyLanguage
    {
        static public List<Dictionary<string, string>> m_Dics = new List<Dictionary<string, string>>();
        /// <summary>
        /// Only membership is used: GetLangList puts any file whose name appears here ahead of the
        /// others, but in file enumeration order, not in the order of this list.
        /// </summary>
        static private List<string> DefaultLanguages = new List<string>(new string[] {"English", "SimplifiedChinese", "TraditionalChinese" });
        /// <summary>
        /// SaveLangFile writes Notes[0] and Notes[1] as keys "1" and "2" of the Readme section each
        /// time it rewrites a file.
        /// </summary>
        static string[] Notes = {"Please, one by one, translate the string resides on the right side of 'String=' from English into your language and than replace the string with the one been translated.",
                                    "If there is any string like 'Width=|--~--|' in the next line of the string you are to translate, it means the length of the new string is limited by the width of '|--~--|'!"};

        /// <summary>
        /// Stays null until SetLanguage opens a file; while it is null GetString returns an empty
        /// string.
        /// </summary>
        private IniFile m_CurINI = null;
        /// <summary>
        /// Starts at -1 so the first SetLanguage call, even with index 0, is not skipped as a
        /// repeat of the current index.
        /// </summary>
        private int m_CurIdx = -1;
        /// <summary>
        /// Language folder; every language file path is built as m_Path + "\" + name + ".txt".
        /// </summary>
        private string m_Path = "";
        /// <summary>
        /// Name of the selected language, without folder or extension.
        /// </summary>
        private string m_CurLang = "";
       
        /// <summary>
        /// Language names found in the folder, without the .txt extension and with the default
        /// languages first; SetLanguage indexes into this list.
        /// </summary>
        public List<string> m_List = new List<string>();
        
        /// <summary>
        /// Each row is {section name, default English text, Hide value}. The first column is the
        /// exact section name, so "Visible", "_Visible" and "__Visible" are three separate sections
        /// that share one default text. Rows with "1" in the third column get a Hide=1 key; rows
        /// with an empty third column get none. The "__" sequences are stored as written, and no
        /// code in this class substitutes them.
        /// </summary>
        static string[,] Terms = {
        {"SecurityMsg","Your security level is not enough!",""},
        {"NameExistMsg","The name you entered already exists!",""},
        {"ValueNotValidMsg","It's not a valid value!",""},
        {"SaveRecipeChangeMsg","Do you want to save changes for the current recipe?",""},
        {"DeleteRecordMsg","Do you want to delete this record?",""},
        {"NameEmptyMsg","Name cannot be empty!",""},
        {"NameConflictMsg","Name conflicted!",""},
        {"FirstUserMsg","First user cannot be removed!",""},
        {"RemoveUserMsg","Do you want to remove this user?",""},
        {"EndDataMsg","It's the end of data!",""},
        {"AddTemplateMsg","The type of template screen can not add template.","1"},
        {"AnimationPromptMsg","To enable animation, click here","1"},
        {"AnalogColorFill","AnalogColorFill","1"},
        {"Analog Color Fill","Analog Color Fill","1"},
        {"AnalogColorFillMsg1","You must pass a value to the __ property from your container if you want any of these animations to appear at runtime.","1"},
        {"AnalogColorFillMsg2","You should arrange your breakpoints with the lowest value at the bottom and work your way up to larger values.","1"},
        {"AnalogIntegerColorFill","AnalogIntegerColorFill","1"},
        {"Analog Integer Color Fill","Analog Integer Color Fill","1"},
        {"ForMoreInfoMsg","For more information on how to use __, click the Help Button.","1"},
        {"DiscreteColorFill","DiscreteColorFill","1"},
        {"Discrete Color Fill","Discrete Color Fill","1"},
        {"DiscreteColorFillMsg1","When all discrete values are False, the symbol will be in the normal state.","1"},
        {"DiscreteColorFillMsg2","If more than one discrete value is True, priority starts with __ and works its way down.","1"},
        {"EmptyMsg","The content of __ cannot be empty!","1"},
        {"InvalidMsg","The content of __ is not valid!","1"},
        {"Must>Msg","__ must be > __","1"},
        {"Must>=Msg","__ must be >= __!","1"},
        {"NoTransparentMsg","Transparent back color is not supported! ","1"},
        {"ChangeSizeMsg","Only Popup can change size.","1"},
        {"ScreenTypeMsg","The type of start screen must be page.","1"},
        {"ValueMust>Msg","The value of __ must be more than that of __!","1"},
        {"ValueRangeMsg","The value of __ must be >=__ and <=__","1"},
        {"WhenDV=","When __= true","1"},
        {"NameMsg","The name include invalid character!","1"},
        {"Appearance","Appearance",""},
        {"Behavior","Behavior",""},
        {"Common","Common",""},
        {"Events","Events",""},
        {"Fill","Fill",""},
        {"General","General",""},
        {"Screen Style","Screen Style",""},
        {"Data","Data",""},
        {"Design","Design",""},
        {"Layout","Layout",""},
        {"Movement","Movement",""},
        {"Others","Others",""},
        {"Shape","Shape",""},
        {"Tag Value Range","Tag Value Range",""},
        {"About","About",""},
        {"Acked","Acked",""},
        {"Activated","Activated",""},
        {"ActiveTime","ActiveTime",""},
        {"Add","Add",""},
        {"Advanced","Advanced",""},
        {"AnalogIntValue1","AnalogIntValue1",""},
        {"AnalogValue1","AnalogValue1",""},
        {"Angle and Scale","Angle and Scale",""},
        {"Animation","Animation",""},
        {"Animations","Animations",""},
        {"AnimationMode","AnimationMode",""},
        {"Animation Editor","Animation Editor",""},
        {"Any","Any",""},
        {"Attribute","Attribute",""},
        {"Attribute1","Attribute1",""},
        {"Attribute2","Attribute2",""},
        {"Attribute3","Attribute3",""},
        {"Attribute4","Attribute4",""},
        {"AttributeFont","AttributeFont",""},
        {"ActiveBarColor","ActiveBarColor",""},
        {"ActiveColor","ActiveColor",""},
        {"ActiveColorSection","ActiveColorSection",""},
        {"Apply","Apply",""},
        {"AutoRepeat","AutoRepeat",""},
        {"BackStyle","BackStyle",""},
        {"BackColor","BackColor",""},
        {"Back_Color","BackColor",""},
        {"Background","Background",""},
        {"Band","Band__",""},
        {"BandBreakPoint","BandBreakPoint",""},
        {"BandCaption","BandCaption",""},
        {"BandColor","BandColor",""},
        {"Band Editor","Band Editor",""},
        {"BandIntBreakPoint","BandIntBreakPoint",""},
        {"BandOriginalColor","OriginalColor",""},
        {"BandChangeColor","ChangeColor",""},
        {"BandBlink","Blink",""},
        {"BandStyle","BandStyle",""},
        {"Bands","Bands",""},
        {"BandsCollection","BandsCollection",""},
        {"BandCount","BandCount",""},
        {"Bar","Bar",""},
        {"BarWidth","BarWidth",""},
        {"Bevel","Bevel",""},
        {"BitmapFile","BitmapFile",""},
        {"Blink","Blink",""},
        {"BlinkColor","BlinkColor",""},
        {"BlinkInvisible","BlinkInvisible",""},
        {"BlinkMode","BlinkMode",""},
        {"BlinkShaded","BlinkShaded",""},
        {"BlinkSolid","BlinkSolid",""},
        {"BlinkSpeed","BlinkSpeed",""},
        {"Bold","Bold",""},
        {"BorderStyle","BorderStyle",""},
        {"BorderType","BorderType",""},
        {"BorderTypeNone","None",""},
        {"BorderTypeFixedSingle","FixedSingle",""},
        {"BorderTypeInset","Inset",""},
        {"BorderCircleColor","BorderCircleColor",""},
        {"Both","Both",""},
        {"Bottom","Bottom",""},
        {"BottomCenter","BottomCenter",""},
        {"BottomLeft","BottomLeft",""},
        {"BottomRight","BottomRight",""},
        {"Breakpoints","Breakpoints",""},
        {"ButtonWidth","ButtonWidth",""},
        {"Cancel","Cancel",""},
        {"Center","Center",""},
        {"Change","Change",""},
        {"Changed","Changed",""},
        {"Checked","Checked",""},
        {"Circle","Circle",""},
        {"CircleColor","CircleColor",""},
        {"CircleRadius","CircleRadius",""},
        {"ClearTime","ClearTime",""},
        {"Clicked","Clicked",""},
        {"ClickTransparencyOn","ClickTransparencyOn",""},
        {"Color","Color",""},
        {"ColorSection","ColorSection",""},
        {"ColorSection Editor","ColorSection Editor",""},
        {"ColumnCount","ColumnCount",""},
        {"Columns","Columns",""},
        {"Columns Editor","Columns Editor",""},
        {"Confirmation","Confirmation",""},
        {"ControlSize","Size",""},
        {"CutawayNoBlink","NoBlink",""},
        {"CutawayBlink","Blink",""},
        {"DataLocation","DataLocation",""},
        {"DataRecord","DataRecord",""},
        {"DataSource","DataSource",""},
        {"Date","Date",""},
        {"DateFormat","DateFormat",""},
        {"DateTime","DateTime",""},
        {"DateTimeFormat","DateTimeFormat",""},
        {"Deactivated","Deactivated",""},
        {"Decimal","Decimal",""},
        {"Defaults","Defaults",""},
        {"Digits","Digits",""},
        {"DigitHeight","DigitHeight",""},
        {"DigitSpace","DigitSpace",""},
        {"DigitWidth","DigitWidth",""},
        {"Direction","Direction",""},
        {"DiscreteValue","DiscreteValue",""},
        {"Divisions","Divisions",""},
        {"Dock","Dock",""},
        {"Double","Double",""},
        {"DoubleLowered","DoubleLowered",""},
        {"Down","Down",""},
        {"DoubleRaised","DoubleRaised",""},
        {"EmptyColor","EmptyColor",""},
        {"EnableFill","EnableFill",""},
        {"EnableMove","EnableMove",""},
        {"EnableSize","EnableSize",""},
        {"EndAngle","EndAngle",""},
        {"EndFill","EndFill",""},
        {"EndPosition","EndPosition",""},
        {"End_Size","EndSize",""},
        {"ExternalPointerRadius","ExternalPointerRadius",""},
        {"False","False",""},
        {"Fast_400","Fast",""},
        {"Flat","Flat",""},
        {"ForeColor","ForeColor",""},
        {"Fore_Color","ForeColor",""},
        {"Format","Format",""},
        {"FillColor","FillColor",""},
        {"Fill Color","Fill Color",""},
        {"FillColorMode","FillColorMode",""},
        {"Flip","Flip",""},
        {"Fixed3D","Fixed3D",""},
        {"FixedSingle","FixedSingle",""},
        {"Fixed Single","Fixed Single",""},
        {"FrameLowered","FrameLowered",""},
        {"FrameRaised","FrameRaised",""},
        {"From","From",""},
        {"From Basic Symbol","From Basic Symbol",""},
        {"From file browser","From file browser",""},
        {"From Symbol Factory","From Symbol Factory",""},
        {"GridColor","GridColor",""},
        {"Grids","Grids",""},
        {"Group","Group",""},
        {"Height","Height",""},
        {"Help","Help",""},
        {"Hold","Hold",""},
        {"Hollow","Hollow",""},
        {"HoldTime","HoldTime",""},
        {"Horizontal","Horizontal",""},
        {"Image","Image",""},
        {"ImageLayout","ImageLayout",""},
        {"InactiveBarColor","InactiveBarColor",""},
        {"InactiveColor","InactiveColor",""},
        {"InactiveColorSection","InactiveColorSection",""},
        {"Increment","Increment",""},
        {"Indent","Indent",""},
        {"Information","Information",""},
        {"InnerBorder","InnerBorder",""},
        {"Inset","Inset",""},
        {"InternalPointerRadius","InternalPointerRadius",""},
        {"InternalStorage","InternalStorage",""},
        {"Interval","Interval",""},
        {"Invisible","Invisible",""},
        {"IsIndicatorOnly","IsIndicatorOnly",""},
        {"Items","Items",""},
        {"Italic","Italic",""},
        {"Labels","Labels",""},
        {"LabelsCount","LabelsCount",""},
        {"LabelsPosition","LabelsPosition",""},
        {"LabelsRadius","LabelsRadius",""},
        {"LabelsVisible","LabelsVisible",""},
        {"LatestAlarm","LatestAlarm",""},
        {"Length","Length",""},
        {"LedColor","LedColor",""},
        {"Left","Left",""},
        {"Level","Level",""},
        {"LevelInt","LevelInt",""},
        {"LevelMax","LevelMax",""},
        {"LevelMin","LevelMin",""},
        {"Levels","Levels",""},
        {"Line","Line",""},
        {"LineWidth","LineWidth",""},
        {"LiquidColor","LiquidColor",""},
        {"Location","Location",""},
        {"_Location","Location",""},
        {"Locked","Locked",""},
        {"Lowered","Lowered",""},
        {"Maximum","Maximum",""},
        {"MaximumPercent","MaximumPercent",""},
        {"Medium_800","Medium",""},
        {"Members","Members",""},
        {"Message","Message",""},
        {"MiddleCenter","MiddleCenter",""},
        {"MiddleLeft","MiddleLeft",""},
        {"MiddleRight","MiddleRight",""},
        {"Minimum","Minimum",""},
        {"Misc","Misc",""},
        {"Misc.","Misc.",""},
        {"MultiColor","MultiColor",""},
        {"MultiColorFill","MultiColorFill",""},
        {"Name","Name",""},
        {"_Name","Name",""},
        {"No","No",""},
        {"NoBlink","NoBlink",""},
        {"None","None",""},
        {"NOTES","NOTES",""},
        {"OK","OK",""},
        {"Opaque","Opaque",""},
        {"Orientation","Orientation",""},
        {"Original","Original",""},
        {"OutterBorder","OutterBorder",""},
        {"Padding","Padding",""},
        {"Page","Page",""},
        {"PageNo","PageNo",""},
        {"PasswordChar","PasswordChar",""},
        {"Pen","Pen__",""},
        {"Pen_","Pen",""},
        {"PenCount","PenCount",""},
        {"Pen Editor","Pen Editor",""},
        {"Pens","Pens",""},
        {"PerDot","PerDot",""},
        {"PerPage","PerPage",""},
        {"Point","Point__",""},
        {"Point1","Point1",""},
        {"Point2","Point2",""},
        {"Points","Points",""},
        {"Point Editor","Point Editor",""},
        {"Pointer","Pointer",""},
        {"PointerColor","PointerColor",""},
        {"PointerSize","PointerSize",""},
        {"PointerType","PointerType",""},
        {"Popup","Popup",""},
        {"Position","Position",""},
        {"Property Page","Property Page",""},
        {"'s Properties","__'s Properties",""},
        {"Raised","Raised",""},
        {"Recipe","Recipe",""},
        {"Record","Record",""},
        {"Pressed","Pressed",""},
        {"RangeHi","RangeHi",""},
        {"RangeLow","RangeLow",""},
        {"Regular","Regular",""},
        {"Released","Released",""},
        {"Remove","Remove",""},
        {"RemovableDisk","RemovableDisk",""},
        {"ReverseScale","ReverseScale",""},
        {"Right","Right",""},
        {"Rotate","Rotate",""},
        {"Rotate0","Rotate0",""},
        {"Rotate90","Rotate90",""},
        {"Rotate180","Rotate180",""},
        {"Rotate270","Rotate270",""},
        {"Rotation","Rotation",""},
        {"RowCount","RowCount",""},
        {"Rows","Rows",""},
        {"Scale","Scale",""},
        {"ScaleDivisions","ScaleDivisions",""},
        {"ScaleLabelDivisions","ScaleLabelDivisions",""},
        {"ScaleSubDivisions","ScaleSubDivisions",""},
        {"ScaleWidth","ScaleWidth",""},
        {"ScreenHeight","ScreenHeight",""},
        {"ScreenWidth","ScreenWidth",""},
        {"ScrollBarWidth","ScrollBarWidth",""},
        {"Section","Section__",""},
        {"Sections","Sections",""},
        {"SectionsColors","SectionsColors",""},
        {"SectionCount","SectionCount",""},
        {"Select Image","Select Image",""},
        {"SecurityLevel","SecurityLevel",""},
        {"SegmentSpace","SegmentSpace",""},
        {"SegmentThickness","SegmentThickness",""},
        {"Select Color","Select Color",""},
        {"ShowSelect","ShowSelect",""},
        {"Shaded","Shaded",""},
        {"Size","Size",""},
        {"_Size","Size",""},
        {"Single","Single",""},
        {"SliderBarColor","SliderBarColor",""},
        {"SliderSize","SliderSize",""},
        {"Slow_1200","Slow",""},
        {"SmallButton","SmallButton",""},
        {"Smoothing","Smoothing",""},
        {"Solid","Solid",""},
        {"Space","Space",""},
        {"StartAngle","StartAngle",""},
        {"StartFill","StartFill",""},
        {"StartPosition","StartPosition",""},
        {"Start_Size","StartSize",""},
        {"Step","Step",""},
        {"Stretch","Stretch",""},
        {"Strikeout","Strikeout",""},
        {"String Collection Editor","String Collection Editor",""},
        {"StringDlgDesc","Enter the string in the collection (one per line)","1"},
        {"Style","Style",""},
        {"SweepAngle","SweepAngle",""},
        {"Square","Square",""},
        {"Symbols","Symbols",""},
        {"TagBinding","TagBinding",""},
        {"TankColor","TankColor",""},
        {"Template","Template",""},
        {"Text","Text",""},
        {"_Text","Text",""},
        {"TextAlign","TextAlign",""},
        {"TextColor","TextColor",""},
        {"TextFont","TextFont",""},
        {"Ticks","Ticks",""},
        {"TicksCount","TicksCount",""},
        {"TicksLength","TicksLength",""},
        {"TicksPosition","TicksPosition",""},
        {"TicksRadius","TicksRadius",""},
        {"TicksSubDivisionsCount","TicksSubDivisionsCount",""},
        {"TicksVisible","TicksVisible",""},
        {"Time","Time",""},
        {"TimeDate","TimeDate",""},
        {"Timing","Timing",""},
        {"Timing Editor","Timing Editor",""},
        {"TimeFormat","TimeFormat",""},
        {"TitleBar","TitleBar",""},
        {"To","To",""},
        {"Top","Top",""},
        {"TopCenter","TopCenter",""},
        {"TopLeft","TopLeft",""},
        {"TopRight","TopRight",""},
        {"TotalAngle","TotalAngle",""},
        {"Transparent","Transparent",""},
        {"TransparentColor","TransparentColor",""},
        {"Triangle","Triangle",""},
        {"True","True",""},
        {"Type","Type",""},
        {"Underline","Underline",""},
        {"Up","Up",""},
        {"UserID","UserID",""},
        {"Value","Value",""},
        {"ValueFont","ValueFont",""},
        {"ValuePosition","ValuePosition",""},
        {"Values","Values",""},
        {"Vertical","Vertical",""},
        {"Visible","Visible",""},
        {"_Visible","Visible",""},
        {"__Visible","Visible",""},
        {"Visibility","Visibility",""},
        {"WaterSurface","WaterSurface",""},
        {"Width","Width",""},
        {"WriteDesignTimeValue","WriteDesignTimeValue",""},
        {"Zoom","Zoom",""},
        {"ZoomMode","ZoomMode",""},
        {"Air Conditioning","Air Conditioning",""},
        {"Architectural","Architectural",""},
        {"Arrows","Arrows",""},
        {"ASHRAE Controls & Equipment","ASHRAE Controls & Equipment",""},
        {"ASHRAE Ducts","ASHRAE Ducts",""},
        {"ASHRAE Piping","ASHRAE Piping",""},
        {"Basic Shapes","Basic Shapes",""},
        {"Buildings","Buildings",""},
        {"Blowers Etc.","Blowers Etc.",""},
        {"Boilers","Boilers",""},
        {"3-D Pushbuttons Etc.","3-D Pushbuttons Etc.",""},
        {"Chemical","Chemical",""},
        {"Computer Hardware","Computer Hardware",""},
        {"Controllers","Controllers",""},
        {"Containers","Containers",""},
        {"Tank Cutaways","Tank Cutaways",""},
        {"Conveyors, Belt","Conveyors, Belt",""},
        {"Conveyors, Misc.","Conveyors, Misc.",""},
        {"Conveyors, Simple","Conveyors, Simple",""},
        {"Ducts","Ducts",""},
        {"Electrical","Electrical",""},
        {"Finishing","Finishing",""},
        {"Flexible Tubing","Flexible Tubing",""},
        {"Flow Meters","Flow Meters",""},
        {"Food","Food",""},
        {"Heating","Heating",""},
        {"HVAC","HVAC",""},
        {"Industrial Misc.","Industrial Misc.",""},
        {"International Symbols","International Symbols",""},
        {"ISA Symbols","ISA Symbols",""},
        {"ISA Symbols (3-D)","ISA Symbols (3-D)",""},
        {"Computer Keys","Computer Keys",""},
        {"Laboratory","Laboratory",""},
        {"Machining","Machining",""},
        {"Maps and Flags","Maps and Flags",""},
        {"General Mfg.","General Mfg.",""},
        {"Material Handling","Material Handling",""},
        {"Mining","Mining",""},
        {"Misc. Symbols 1","Misc. Symbols 1",""},
        {"Misc. Symbols 2","Misc. Symbols 2",""},
        {"Misc. Pipes","Misc. Pipes",""},
        {"Motors","Motors",""},
        {"Mixers","Mixers",""},
        {"Nature","Nature",""},
        {"Operator Interface","Operator Interface",""},
        {"Plant Facilities","Plant Facilities",""},
        {"Pipes","Pipes",""},
        {"Pumps","Pumps",""},
        {"Panels","Panels",""},
        {"Process Cooling","Process Cooling",""},
        {"Process Heating","Process Heating",""},
        {"Pulp & Paper","Pulp & Paper",""},
        {"Power","Power",""},
        {"Safety","Safety",""},
        {"Scales","Scales",""},
        {"Segmented Pipes","Segmented Pipes",""},
        {"Sensors","Sensors",""},
        {"Tanks","Tanks",""},
        {"Vehicles","Vehicles",""},
        {"Valves","Valves",""},
        {"Wire & Cable","Wire & Cable",""},
        {"Water & Wastewater","Water & Wastewater",""},
        {"SubDivisions","SubDivisions",""},
        {"Axis","Axis",""},
        {"X_Axis","X Axis",""},
        {"Y_Axis","Y Axis",""},
        {"Source","Source",""},
        {"Profile","Profile__","1"},
        {"Profiles","Profiles",""},
        {"ProfileCount","Profile Count",""},
        {"Profile Editor","Profile Editor",""},
        {"Soft Keyboard","Soft Keyboard",""},
        {"SoftKeyboardEnable","Enable",""},
        {"KeyboardAlign","Alignment",""},
        {"_TabIndex","TabIndex",""},
        {"_Enable","Enable",""},
        {"Loop","Loop",""},
        {"LoopInterval","Loop Interval (ms)",""},
        {"AllowChange","Allow Change",""}
        
        };
        
        /// <summary>
        /// Static, so every constructor call replaces it for all instances. It may be null, because
        /// SaveTerms returns early on a null table.
        /// </summary>
        static string[,] ExtTerms = null;

        /// <summary>
        /// Compared against the Version key of the Infor section to decide whether SaveLangFile
        /// rewrites a file.
        /// </summary>
        public int SoftWareVer = 0;

        /// <summary>
        /// Creates the folder if needed, so UpdateLanguages can always create English.txt and list
        /// the folder's files.
        /// </summary>
        public MyLanguage(string Path, string[,] extTerms, int Ver)
        {
            m_Path = Path;
            // Must be set before UpdateLanguages, because SaveLangFile writes these terms after
            // Terms.
            ExtTerms = extTerms;
            SoftWareVer = Ver;

            if (!Directory.Exists(m_Path))
                Directory.CreateDirectory(m_Path);
                
            // Brings every existing language file up to the current term set before any language
            // is selected.
            UpdateLanguages();
        }

        /// <summary>
        /// Closes the file handle of the current language if one was opened.
        /// </summary>
        ~MyLanguage()
        {
            DeSelectLanguage();
        }

        /// <summary>
        /// Closes the current file but leaves m_CurINI holding the same object, so GetString still
        /// has an object to read from afterwards.
        /// </summary>
        public void DeSelectLanguage()
        {
            if (m_CurINI != null)
                m_CurINI.CloseFile();
        }

        /// <summary>
        /// Closes the current file first, so the files can be rewritten while none is held open by
        /// this instance.
        /// </summary>
        public void UpdateLanguages()
        {
            DeSelectLanguage();

            // English.txt is created before the folder is listed, so it always appears in m_List.
            // In the loop below it is passed to SaveLangFile a second time, but the version
            // stamped by the first call makes that call skip it unless the path contains "Debug".
            string path = m_Path + @"\English.txt";
            if (!File.Exists(path))
                SaveLangFile(path);
            // Refills m_List from the folder; the indexes previously used with SetLanguage may now
            // point to different languages.
            GetLangList(m_Path, ref m_List);
            if (m_List.Count > 0)
            {
                for (int index = 0; index < m_List.Count; index++)
                {
                    // Each listed file is updated in place; files already at SoftWareVer are left
                    // unchanged by SaveLangFile.
                    SaveLangFile(m_Path + @"\" + m_List[index] + ".txt");
                }
            }
        }

        /// <summary>
        /// Rebuilds a language file so that its sections follow table order, Terms first and then
        /// ExtTerms, while keeping each term's existing String value.
        /// </summary>
        private void ArrangeTerms(string strFile)
        {
            // The temporary file is named after the real one with ".new" appended, for example
            // German.txt.new, so it does not match the *.txt listing.
            string newfile = strFile + ".new";
            // Filling a fresh file with all sections in table order relies on the rewrite
            // condition in SaveLangFile being met for a file that has no stored version.
            SaveLangFile(newfile);

            IniFile oldiF = new IniFile(strFile);
            IniFile newiF = new IniFile(newfile);

            string[,] aTermsSet = Terms; //save order = Terms + ExtTerms
            int rows = aTermsSet.GetLength(0);
            string strVal = "";
            for (int index = 0; index < rows; index++)
            {
                // The old file's value replaces the default in the ordered copy, so translations
                // move into the new section order.
                strVal = oldiF.ReadString(aTermsSet[index, 0], "String");
                newiF.WriteString(aTermsSet[index, 0], "String", strVal);

            }
            aTermsSet = ExtTerms;
            rows = aTermsSet.GetLength(0);
            for (int index = 0; index < rows; index++)
            {
                strVal = oldiF.ReadString(aTermsSet[index, 0], "String");
                newiF.WriteString(aTermsSet[index, 0], "String", strVal);
            }
            // The old file's whole text is replaced by the ordered copy and saved, after which the
            // temporary file is closed and deleted.
            oldiF.WriteText(newiF.GetText());
            oldiF.UpdateFile();
            oldiF.CloseFile();

            newiF.CloseFile();
            File.Delete(newfile);
        }

        /// <summary>
        /// Looks up the String key in the section named by strTerm in the selected language file.
        /// </summary>
        public string GetString(string strTerm)
        {
            if (m_CurINI == null)
                return "";
            return m_CurINI.ReadString(strTerm, "String");
        }

        /// <summary>
        /// Updates one language file in place, creating it if needed, only when its stored version
        /// is older or the folder path contains "Debug".
        /// </summary>
        public void SaveLangFile(string strFile)
        {
            IniFile iF = new IniFile(strFile);
            // The stored version is cast to UInt16 before it is compared with the int SoftWareVer.
            UInt16 OldVer = (UInt16)iF.ReadInteger("Infor", "Version");
            // Example: if the file holds Version=3 and SoftWareVer is 4, the file is rewritten;
            // with Version=4 it is left alone unless m_Path contains "Debug". On WinCE only the
            // "Debug" case triggers a rewrite.
            if (m_Path.IndexOf("Debug") >= 0 ||
                (Environment.OSVersion.Platform != PlatformID.WinCE &&
                OldVer < SoftWareVer))
            {
                string section = "Readme";
                // The Readme section is inserted with "Infor" as its reference section; its note
                // texts are rewritten on every update.
                iF.InsertSection(section, "1", Notes[0], "Infor");
                iF.WriteString(section, "2", Notes[1]);
                // Stamping the version here makes a second call with the same SoftWareVer skip the
                // file.
                iF.WriteInteger("Infor", "Version", SoftWareVer);
                // Terms are applied before ExtTerms; both only add sections that are missing, so
                // existing translations are kept.
                SaveTerms(iF, Terms);
                SaveTerms(iF, ExtTerms);
                // Changes are persisted only on this path; when the condition fails the file is
                // opened and closed without being saved.
                iF.UpdateFile();
            }
            iF.CloseFile();

        }
        /// <summary>
        /// Adds a section for each term that the file lacks, with String set to the English
        /// default, and adds Hide keys where the table asks for them.
        /// </summary>
        private void SaveTerms(IniFile iniFile, string[,] terms)
        {
            if (terms == null)
                return;
            string preSec = "";
            string name;
            string defaultVal;
            string hideValue;
            int count;
            int index = 0;
            count = terms.GetLength(0);
            for (int i = 0; i < count; i++)
            {
                // Rows are walked from last to first, and each inserted section is placed relative
                // to the one inserted just before it, which starts as "" for the first insertion.
                index = count - i - 1;
                name = terms[index, 0];
                defaultVal = terms[index, 1];
                hideValue = terms[index, 2];
                // Sections that already exist are not touched, so a translated String value is
                // never overwritten with the default.
                if (!iniFile.IsSecExists(name))
                {
                    iniFile.InsertSection(name, "String", defaultVal, preSec);
                    // preSec moves only when a section is actually inserted; skipped existing
                    // sections do not change the reference point.
                    preSec = name;
                }
                // Hide is added once when missing; an existing Hide value is never changed, and
                // rows with an empty third column never remove one.
                if (hideValue != "" && !iniFile.IsKeyExists(name, "Hide"))
                    iniFile.WriteString(name, "Hide", hideValue);
            }

        }

        /// <summary>
        /// Selects a language without forcing, so selecting the current index again does nothing.
        /// </summary>
        public void SetLanguage(int index)
        {
            SetLanguage(index, false);
        }

        /// <summary>
        /// Opens the language file at the given position in m_List. With bforce true the file is
        /// reopened even if that index is already selected.
        /// </summary>
        public void SetLanguage(int index, bool bforce)
        {
            // An index past the end falls back to the first language; for example, with 3
            // languages, index 5 selects index 0.
            if (index >= m_List.Count)
                index = 0;

            if (!bforce && m_CurIdx == index)
                return;
            // The index is stored before the empty-list check, so with no languages m_CurIdx still
            // changes while m_CurLang keeps its old value.
            m_CurIdx = index;

            DeSelectLanguage();

            if (m_List.Count == 0)
                return;
            
            m_CurLang = m_List[index];
            // The chosen file is loaded through a new IniFile; GetString later reads through this
            // same object.
            m_CurINI = new IniFile(m_Path + @"\" + m_CurLang + ".txt");
            
            // CloseFile is called right after loading, and GetString goes on using the object that
            // has been closed.
            m_CurINI.CloseFile();
        }

        /// <summary>
        /// Rescans the folder, refreshes m_List, and returns the names as an array.
        /// </summary>
        public string[] GetLangList()
        {
            GetLangList(m_Path, ref m_List);
            return m_List.ToArray();
        }

        /// <summary>
        /// Refills LangList with the name of every .txt file in the top level of SrcDir, default
        /// languages first and the others after them.
        /// </summary>
        private void GetLangList(string SrcDir, ref List<string> LangList)
        {
            // Clearing the list first means each scan replaces the previous list instead of
            // appending to it.
            if (LangList != null)
                LangList.Clear();

            List<string> aAddlang = new List<string>();
            DirectoryInfo di = new DirectoryInfo(SrcDir);
            FileInfo[] fil = null;
            string name = "";
            int i = 0;

            fil = di.GetFiles("*.txt");
            
            for (i = 0; i < fil.Length; i++)
            {
                name = Path.GetFileNameWithoutExtension(fil[i].FullName);
                // Example: if the folder holds German.txt, English.txt and TraditionalChinese.txt
                // in that order, the result is English, TraditionalChinese, German.
                if(DefaultLanguages.Contains(name))
                    LangList.Add(name);
                else
                    aAddlang.Add(name);
            }

            LangList.AddRange(aAddlang);
        }

         /// <summary>
         /// Writes a plain instruction text for translators, with Product inserted into the update
         /// steps. Inside this method Path is the string parameter, not System.IO.Path.
         /// </summary>
         public void SaveReadMeFile(string Path, string Product)
        {
            string strtxt = "";
            strtxt += "Please follow the steps below for maintaining languages:";

            strtxt += "\r\n\r\nAbout the language files:";
            strtxt += "\r\n" + " 1.The language files downloaded from recorder always be with file extention name '.txt' and unicode format.";
            strtxt += "\r\n" + " 2.It is recommended to use a plain text editor supporting unicode format to modify the recorder language files.";

            strtxt += "\r\n\r\nHow to create a new language file: ";
            strtxt += "\r\n" + " 1.Assume that you want to create ABC language string file for recorder.";
            strtxt += "\r\n" + " 2.Please copy from the existing file 'English.txt' to a new file 'ABC.txt'.";
            strtxt += "\r\n" + " 3.Open the file 'ABC.txt' with a plain text editor.";
            strtxt += "\r\n" + " 4.Translate all the strings reside on the right side of 'String=' from English into ABC language.";
            strtxt += "\r\n" + " 5.If there is any string like 'Width=|--~--|' in the next line of the string you are to translate, it means your ABC language string length is limited by the width of '|--~--|'!";
            strtxt += "\r\n" + " 6.Save all your modifications.";

            strtxt += "\r\n\r\nHow to update language files of " + Product + ":";
            strtxt += "\r\n" + " 1.Update your new language files by using the function 'Update Language' of "+Product+".\r\n";

            // The text goes to Description.txt in the given folder; IniFile is used here only to
            // write the raw text and save it.
            string strFile = Path + @"\Description.txt";
            IniFile iF = new IniFile(strFile);
            iF.WriteText(strtxt);
            iF.UpdateFile();
            iF.CloseFile();
        }
    }
}
