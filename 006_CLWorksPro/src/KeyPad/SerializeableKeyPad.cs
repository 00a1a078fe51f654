using System;

namespace SerializeableKeyPad
{
    /// <summary>
    /// Key V2 키패드 데이터 (파일 저장, 저울 전송): categories, each with pages, each with keys.
    /// </summary>
    [Serializable]
    public class SerializableKeypadDataV2
    {
        public int Model;
        public int Type;
        public SerializableCategoryData[] CategoryData;
    }

    /// <summary>
    /// 카테고리 (Code = 배열 위치 + 1)
    /// </summary>
    [Serializable]
    public class SerializableCategoryData
    {
        public SerializableKeypadDataV2 Keypad;
        public uint Code;
        public string Name;
        public int DepartmentNo;
        public string ImageName;
        public bool Use = true;
        public SerializeablePageData[] PageData;
    }

    /// <summary>
    /// 페이지 (Code = 배열 위치 + 1)
    /// </summary>
    [Serializable]
    public class SerializeablePageData
    {
        public SerializableCategoryData Category;
        public uint Code;
        public string Name;
        public SerializableKeyData[] KeyData;
    }

    /// <summary>
    /// 키 한 개
    /// </summary>
    [Serializable]
    public class SerializableKeyData
    {
        public byte No;
        public SerializeablePageData Page;
        public byte KeyType;
        public int KeyValue;
        public string SpeedKeyName;
        public SerializeableLabelData LabelData;
        public byte KeySize;
        public byte FontSize;
        public byte FontColor;
        public byte BackGroundColor;
        public ushort ProductNo;

        public SerializableKeyData(byte nNo, SerializeablePageData page)
        {
            No = nNo;
            Page = page;
        }
    }

    /// <summary>
    /// 키 라벨 (글자, 글자 크기)
    /// </summary>
    [Serializable]
    public class SerializeableLabelData
    {
        public string Text;
        public int FontSize;
    }
}
