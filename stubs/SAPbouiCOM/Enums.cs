// Stand-in for the ERP client's UI API (COM library SAPbouiCOM): the enumerations that src/ names.
// Where the framework casts between its own enums and these, the numbers are the framework's.
namespace SAPbouiCOM
{
    /// <summary>
    /// The library defines more event types than this stub lists.
    /// </summary>
    public enum BoEventTypes
    {
        et_ALL_EVENTS = 0,
        et_ITEM_PRESSED = 1,
        et_KEY_DOWN = 2,
        et_GOT_FOCUS = 3,
        et_LOST_FOCUS = 4,
        et_COMBO_SELECT = 5,
        et_CLICK = 6,
        et_DOUBLE_CLICK = 7,
        et_MATRIX_LINK_PRESSED = 8,
        et_MATRIX_COLLAPSE_PRESSED = 9,
        et_VALIDATE = 10,
        et_MATRIX_LOAD = 11,
        et_DATASOURCE_LOAD = 12,
        et_FORM_LOAD = 16,
        et_FORM_UNLOAD = 17,
        et_FORM_ACTIVATE = 18,
        et_FORM_DEACTIVATE = 19,
        et_FORM_CLOSE = 20,
        et_FORM_RESIZE = 21,
        et_FORM_KEY_DOWN = 22,
        et_FORM_MENU_HILIGHT = 23,
        et_PRINT = 24,
        et_PRINT_DATA = 25,
        et_CHOOSE_FROM_LIST = 27,
        et_RIGHT_CLICK = 28,
        et_MENU_CLICK = 32,
        et_FORM_DATA_ADD = 33,
        et_FORM_DATA_UPDATE = 34,
        et_FORM_DATA_DELETE = 35,
        et_FORM_DATA_LOAD = 36,
        et_PICKER_CLICKED = 37
    }

    public enum BoFormMode
    {
        fm_FIND_MODE = 0,
        fm_OK_MODE = 1,
        fm_UPDATE_MODE = 2,
        fm_ADD_MODE = 3,
        fm_VIEW_MODE = 4,
        fm_PRINT_MODE = 5
    }

    /// <summary>Numbers as the framework's Item.ItemType.</summary>
    public enum BoFormItemTypes
    {
        it_BUTTON = 4,
        it_STATIC = 8,
        it_EDIT = 16,
        it_FOLDER = 99,
        it_RECTANGLE = 100,
        it_ACTIVE_X = 102,
        it_PANE_COMBO_BOX = 104,
        it_COMBO_BOX = 113,
        it_LINKED_BUTTON = 116,
        it_PICTURE = 117,
        it_EXTEDIT = 118,
        it_CHECK_BOX = 121,
        it_OPTION_BUTTON = 122,
        it_MATRIX = 127,
        it_GRID = 128
    }

    public enum BoCellClickType
    {
        ct_Regular = 0,
        ct_Double = 1,
        ct_Linked = 2,
        ct_Collapsed = 3
    }

    public enum BoStatusBarMessageType
    {
        smt_None = 0,
        smt_Warning = 1,
        smt_Error = 2,
        smt_Success = 3
    }

    public enum BoMessageTime
    {
        bmt_Short = 5,
        bmt_Medium = 20,
        bmt_Long = 50
    }

    public enum BoAppEventTypes
    {
        aet_ShutDown = 1,
        aet_CompanyChanged = 2,
        aet_LanguageChanged = 3,
        aet_ServerTerminition = 4,
        aet_FontChanged = 5
    }

    /// <summary>Numbers as the framework's Grid.SelectionModes.</summary>
    public enum BoMatrixSelect
    {
        ms_None = 0,
        ms_Auto = 1,
        ms_Single = 2,
        ms_NotSupported = 3
    }

    public enum BoOrderType
    {
        ot_SelectionOrder = 0,
        ot_RowOrder = 1
    }

    public enum BoSeriesMode
    {
        sf_Add = 1,
        sf_View = 2
    }

    public enum BoSearchKey
    {
        psk_ByValue = 0,
        psk_ByDescription = 1,
        psk_Index = 2
    }

    /// <summary>The object type numbers that linked buttons open; the framework's LinkedButton.ObjectType casts to it.</summary>
    public enum BoLinkedObject
    {
        /// <summary>
        /// The library lists many more linked object types, such as business partners and items.
        /// This stub has only these two.
        /// </summary>
        lf_None = -1,
        lf_UserDefinedObject = 0
    }

    public enum BoGridColumnType
    {
        gct_EditText = 16,
        gct_ComboBox = 113,
        gct_Picture = 117,
        gct_CheckBox = 121
    }

    public enum BoGridSortType
    {
        gst_Ascending = 0,
        gst_Descending = 1
    }

    public enum BoCreatableObjectType
    {
        cot_FormCreationParams = 0,
        cot_MenuCreationParams = 1
    }

    /// <summary>Numbers as the framework's LanguageManager.Languages.</summary>
    public enum BoLanguages
    {
        ln_Hebrew = 1,
        ln_Spanish_Ar = 2,
        ln_English = 3,
        ln_Polish = 5,
        ln_English_Sg = 6,
        ln_Spanish_Pa = 7,
        ln_English_Gb = 8,
        ln_German = 9,
        ln_Serbian = 10,
        ln_Danish = 11,
        ln_Norwegian = 12,
        ln_Italian = 13,
        ln_Hungarian = 14,
        ln_Chinese = 15,
        ln_Dutch = 16,
        ln_Finnish = 17,
        ln_Greek = 18,
        ln_Portuguese = 19,
        ln_Swedish = 20,
        ln_English_Cy = 21,
        ln_French = 22,
        ln_Spanish = 23,
        ln_Russian = 24,
        ln_Spanish_La = 25,
        ln_Czech_Cz = 26,
        ln_Slovak_Sk = 27,
        ln_Korean_Kr = 28,
        ln_Portuguese_Br = 29,
        ln_Japanese_Jp = 30,
        ln_Turkish_Tr = 31,
        ln_Arabic = 32,
        ln_TrdtnlChinese_Hk = 35
    }

    /// <summary>Numbers as the framework's Form.FormBorderStyle.</summary>
    public enum BoFormBorderStyle
    {
        fbs_Sizable = 0,
        fbs_FixedNoTitle = 3,
        fbs_Fixed = 4,
        fbs_Floating = 6
    }

    /// <summary>Numbers as the framework's Form.FormStateEnum.</summary>
    public enum BoFormStateEnum
    {
        fs_Minimized = 1,
        fs_Maximized = 2,
        fs_Restore = 3
    }

    public enum BoFormObjectEnum
    {
        fo_None = 0
    }

    /// <summary>Numbers as the framework's Item.AutoManagedFormModeAttribute.</summary>
    public enum BoAutoManagedAttr
    {
        ama_Visible = 1,
        ama_Editable = 2
    }

    /// <summary>Numbers as the framework's Item.AutoManagedFormModeBehavior.</summary>
    public enum BoModeVisualBehavior
    {
        mvb_False = 0,
        mvb_True = 1,
        mvb_Default = 2
    }

    /// <summary>Numbers as the framework's Item.AutoManagedFormMode and Form.AutoFormMode.</summary>
    public enum BoAutoFormMode
    {
        afm_All = -1,
        afm_Ok = 1,
        afm_Add = 2,
        afm_Find = 4,
        afm_View = 8
    }
}
