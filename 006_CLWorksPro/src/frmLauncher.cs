using AlteVik;

namespace CLLauncher
{
    /// <summary>
    /// 실행 중인 프로그램을 새 Main DB 로 옮긴다 (frmConfigDatabase 가 DB_INFO 를 저장한 뒤 부른다).
    /// </summary>
    public class frmLauncher
    {
        /// <summary>
        /// DB_INFO 에서 Main DB 정보를 다시 읽고, PLU 필드와 저울 목록(그룹별 포함)을 새 DB 에서 다시 불러온다.
        /// </summary>
        /// <returns>Main DB 정보를 읽었으면 true</returns>
        public bool DoUpdates()
        {
            return AppInitialize.LoadAppConfiguration();
        }
    }
}
