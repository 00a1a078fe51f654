namespace Zaldetor
{
    /// <summary>
    /// PLU 필드 스키마 한 항목 (ZaldetorConfig.ini 의 PLU_FIELDn_* 키).
    /// </summary>
    public class FieldInfo
    {
        // 필드 ID (Data.Kind.Plu)
        public ushort nCode;
        // 표시 이름 (plu.cap 캡션으로 바뀜)
        public string strName;
        // DB 컬럼 이름
        public string strDBFieldName;
        // 1 필수, 2 사용, 3 사용 안 함, 0 없음
        public byte nLevel;
        // 물류 필드 여부 (0/1)
        public byte bLogistics;
    }
}
