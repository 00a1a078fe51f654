namespace Zaldetor.LibDefines
{
    /// <summary>
    /// Settings switches as AppInformation reads them from Config.cfg (0 = off, 1 = on).
    /// </summary>
    public enum SettingOptionOnOff
    {
        Off = 0,
        On = 1,
    }

    /// <summary>
    /// SEND_COUNT_TYPE_CL8000 as frmConfigGeneral stores it: the index of its combo box
    /// ("100", "10", "1").
    /// </summary>
    public enum SettingSendCount
    {
        Sum10 = 0,
        Sum1 = 1,
        Sum01 = 2,
    }

    /// <summary>
    /// A PLU field's level in the schema; fields of level 0 are not in use (see nLevel > 0 in the
    /// codecs).
    /// </summary>
    public enum FieldLevelType
    {
        FIELD_NONE = 0,
        // frmConfigPLUField: 1 mandatory, 2 in use (checked), 3 not in use (unchecked)
        Lv1 = 1,
        Lv2_UserUnavailable = 2,
        Lv3_OsDependant = 3,
    }

    /// <summary>
    /// Table ids by which LibConfig keys its schemas (the PLU's is the PLU data code 11).
    /// </summary>
    public enum DBTableList
    {
        PLU = 11,
    }
}
