namespace CL_Works_Pro
{
    public partial class frmKeyPad
    {
        // 알파벳 스피드키 화면에서 현재 보이는 키 묶음 (0 = A)
        public static int m_CurrSpeedKeyIndex = 0;
    }
}
