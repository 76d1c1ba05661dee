/*
 * Declares the program's per-user settings as typed properties over ApplicationSettingsBase's
 * string-keyed indexer, reached through one shared Default instance. Each getter casts whatever
 * the indexer holds to the declared type, and each setter stores under the same key, so the key
 * string and the property name must stay identical. Defaults come from the DefaultSettingValue
 * text, which the settings system converts to the property type on first read. Nothing reaches
 * disk until Save is called, and Save rewrites every value before handing off to the base class.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace Squirrel.Properties
{
    /// <summary>
    /// The program's user settings, kept per user by the settings provider and written by Save().
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Created once, when the type is first used. Synchronized wraps it so that reads and
        /// writes from several threads take a lock. Every caller going through Default shares this
        /// one object and its unsaved changes.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Mono's settings provider writes a setting still at its default as empty, which reads
        /// back as "" for text; so every setting is set to its own value before saving.
        /// </summary>
        public override void Save()
        {
            // Properties lists each attribute-declared setting. Reading through the indexer yields
            // the stored value or the converted default, and writing it back marks that value as
            // changed.
            foreach (SettingsProperty property in Properties)
                this[property.Name] = this[property.Name];
            // Must run after the loop, so the provider writes the values the loop has just
            // reassigned.
            base.Save();
        }

        /// <summary>
        /// Empty by default, so reading DocFolder before a folder is stored gives "" rather than
        /// null.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string DocFolder
        {
            get { return ((string)(this["DocFolder"])); }
            set { this["DocFolder"] = value; }
        }

        /// <summary>
        /// Has the same default file name as ExportXslFilePathChm, but the two are separate keys,
        /// so changing one leaves the other unchanged.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("_TemplateMSDN.xsl")]
        public string XsltTemplateName
        {
            get { return ((string)(this["XsltTemplateName"])); }
            set { this["XsltTemplateName"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool AutoSave
        {
            get { return ((bool)(this["AutoSave"])); }
            set { this["AutoSave"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool TrackSvn
        {
            get { return ((bool)(this["TrackSvn"])); }
            set { this["TrackSvn"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool UseSpellCheck
        {
            get { return ((bool)(this["UseSpellCheck"])); }
            set { this["UseSpellCheck"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("en-US")]
        public string UserSpellDictionary
        {
            get { return ((string)(this["UserSpellDictionary"])); }
            set { this["UserSpellDictionary"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Verdana")]
        public string FntMainName
        {
            get { return ((string)(this["FntMainName"])); }
            set { this["FntMainName"] = value; }
        }

        /// <summary>
        /// The text "10" is parsed to the float 10 on first read. Because sizes are stored as
        /// float, fractional point sizes such as 10.5 survive a save and reload.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("10")]
        public float FntMainSize
        {
            get { return ((float)(this["FntMainSize"])); }
            set { this["FntMainSize"] = value; }
        }

        /// <summary>
        /// The default is text in #RRGGBB form. This property returns the text as stored and does
        /// not parse it into a Color.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#000000")]
        public string FntMainColor
        {
            get { return ((string)(this["FntMainColor"])); }
            set { this["FntMainColor"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Courier New")]
        public string FntCodeName
        {
            get { return ((string)(this["FntCodeName"])); }
            set { this["FntCodeName"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("10")]
        public float FntCodeSize
        {
            get { return ((float)(this["FntCodeSize"])); }
            set { this["FntCodeSize"] = value; }
        }

        /// <summary>
        /// With "#000080", the code font's default color differs from the main text's "#000000".
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("#000080")]
        public string FntCodeColor
        {
            get { return ((string)(this["FntCodeColor"])); }
            set { this["FntCodeColor"] = value; }
        }

        /// <summary>
        /// "0, 0" converts through the Point type converter to Point.Empty, and MainWndSize's
        /// default converts to a zero Size, so both read as zero until other values are stored.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("0, 0")]
        public Point MainWndLoc
        {
            get { return ((Point)(this["MainWndLoc"])); }
            set { this["MainWndLoc"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0, 0")]
        public Size MainWndSize
        {
            get { return ((Size)(this["MainWndSize"])); }
            set { this["MainWndSize"] = value; }
        }

        /// <summary>
        /// "Normal" is converted by name into FormWindowState.Normal.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("Normal")]
        public FormWindowState MainWndState
        {
            get { return ((FormWindowState)(this["MainWndState"])); }
            set { this["MainWndState"] = value; }
        }

        /// <summary>
        /// Splitter positions are stored as ints: 200 for the left splitter and 560 for the right
        /// one until other values are stored.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("200")]
        public int LeftSplitterDistance
        {
            get { return ((int)(this["LeftSplitterDistance"])); }
            set { this["LeftSplitterDistance"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("560")]
        public int RightSplitterDistance
        {
            get { return ((int)(this["RightSplitterDistance"])); }
            set { this["RightSplitterDistance"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string MenuNodesState
        {
            get { return ((string)(this["MenuNodesState"])); }
            set { this["MenuNodesState"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ExportDocTitle
        {
            get { return ((string)(this["ExportDocTitle"])); }
            set { this["ExportDocTitle"] = value; }
        }

        /// <summary>
        /// These template defaults are bare file names with a leading underscore and no folder
        /// part.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("_Html2PilotsTemplate.htm")]
        public string ExportHtmlContainerPath
        {
            get { return ((string)(this["ExportHtmlContainerPath"])); }
            set { this["ExportHtmlContainerPath"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("_TemplateMenu.xsl")]
        public string ExportXslMenuPath
        {
            get { return ((string)(this["ExportXslMenuPath"])); }
            set { this["ExportXslMenuPath"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("_TemplateMSDN.xsl")]
        public string ExportXslFilePathChm
        {
            get { return ((string)(this["ExportXslFilePathChm"])); }
            set { this["ExportXslFilePathChm"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("_TemplateMSDN_HTML2Pilots.xsl")]
        public string ExportXslFilePathHtml
        {
            get { return ((string)(this["ExportXslFilePathHtml"])); }
            set { this["ExportXslFilePathHtml"] = value; }
        }

        /// <summary>
        /// Both output paths start as empty text, so they read "" until a path is stored.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ExportOutChmPath
        {
            get { return ((string)(this["ExportOutChmPath"])); }
            set { this["ExportOutChmPath"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ExportOutHtmlPath
        {
            get { return ((string)(this["ExportOutHtmlPath"])); }
            set { this["ExportOutHtmlPath"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ExportDefaultDocName
        {
            get { return ((string)(this["ExportDefaultDocName"])); }
            set { this["ExportDefaultDocName"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string ExportDefaultDocPath
        {
            get { return ((string)(this["ExportDefaultDocPath"])); }
            set { this["ExportDefaultDocPath"] = value; }
        }

        /// <summary>
        /// Of the export flags, only ExportChmChecked defaults to true; the HTML flag, both Open
        /// flags and ExportBuildFullMenu start false.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue("True")]
        public bool ExportChmChecked
        {
            get { return ((bool)(this["ExportChmChecked"])); }
            set { this["ExportChmChecked"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ExportHtmlChecked
        {
            get { return ((bool)(this["ExportHtmlChecked"])); }
            set { this["ExportHtmlChecked"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ExportOpenChmChecked
        {
            get { return ((bool)(this["ExportOpenChmChecked"])); }
            set { this["ExportOpenChmChecked"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ExportOpenHtmlChecked
        {
            get { return ((bool)(this["ExportOpenHtmlChecked"])); }
            set { this["ExportOpenHtmlChecked"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ExportBuildFullMenu
        {
            get { return ((bool)(this["ExportBuildFullMenu"])); }
            set { this["ExportBuildFullMenu"] = value; }
        }

        /// <summary>
        /// There is no DefaultSettingValue here, so the getter can return null until a collection
        /// is assigned. Callers must check for null before adding to it or iterating it; the same
        /// holds for the two collections below.
        /// </summary>
        [UserScopedSetting()]
        public StringCollection TemplatesInMgrFiles
        {
            get { return ((StringCollection)(this["TemplatesInMgrFiles"])); }
            set { this["TemplatesInMgrFiles"] = value; }
        }

        [UserScopedSetting()]
        public StringCollection TemplatesInMgrMenus
        {
            get { return ((StringCollection)(this["TemplatesInMgrMenus"])); }
            set { this["TemplatesInMgrMenus"] = value; }
        }

        [UserScopedSetting()]
        public StringCollection TemplatesInMgrHtmls
        {
            get { return ((StringCollection)(this["TemplatesInMgrHtmls"])); }
            set { this["TemplatesInMgrHtmls"] = value; }
        }
    }
}
