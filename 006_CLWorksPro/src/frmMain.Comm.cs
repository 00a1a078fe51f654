using System.Windows.Forms;
using AlteVik;
using CommManager;
using AppDefines = AlteVik.AppDefines;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmMain: 저울 통신 (AppCommManager)
    /// </summary>
    public partial class frmMain
    {
        private static AppCommManager m_appCommManager = null;

        /// <summary>
        /// 지금 frmMain 에 떠 있는 화면 (화면을 띄우는 코드가 설정한다). 비어 있으면 pnlScreen 안의 화면을 찾는다.
        /// 저울에서 받은 자료는 이 화면의 ReceiveDataFromMain 으로 간다.
        /// </summary>
        public AppDefines.IDataTransaction m_currentScreen = null;

        /// <summary>
        /// 저울 통신 라이브러리를 연다 (Program.Main 에서 설정을 읽은 뒤 한 번 부른다).
        /// </summary>
        public static int InitCommLibrary()
        {
            if (m_appCommManager == null)
            {
                m_appCommManager = new AppCommManager();
            }
            return m_appCommManager.InitCommLibrary(AppInformation.AppLanguageCode, AppPath.AppPLUSchemaFile);
        }

        public static AppCommManager CommManagerInstance
        {
            get
            {
                if (m_appCommManager == null)
                {
                    InitCommLibrary();
                }
                return m_appCommManager;
            }
        }

        private AppDefines.IDataTransaction GetCurrentScreen()
        {
            if (m_currentScreen != null)
            {
                return m_currentScreen;
            }
            foreach (Control ctrl in this.pnlScreen.Controls)
            {
                AppDefines.IDataTransaction screen = ctrl as AppDefines.IDataTransaction;
                if (screen != null)
                {
                    return screen;
                }
            }
            return null;
        }

        /// <summary>
        /// 자료를 저울 목록(ScaleManager)에서 고른 저울로 보낸다. 전송 상태창이 닫힐 때까지 기다리며,
        /// 업로드한 자료는 요청한 화면의 ReceiveDataFromMain 으로 전달된다.
        /// </summary>
        /// <returns>선택된 모든 저울이 완료되면 1, 아니면 0</returns>
        public int SendTransDataToScale(TransType transType, AppDefines.DataType dataType, object obData)
        {
            AppDefines.IDataTransaction screen = GetCurrentScreen();
            ReceiveDataHandler handler = delegate (AppDefines.StRecvDataFromScale recvData)
            {
                if (screen != null)
                {
                    screen.ReceiveDataFromMain(recvData);
                }
            };
            CommManagerInstance.OnReceiveDataFromScale += handler;
            try
            {
                return CommManagerInstance.SendTransDataToScale(transType, dataType, obData, this);
            }
            finally
            {
                CommManagerInstance.OnReceiveDataFromScale -= handler;
            }
        }
    }
}
