/*
 * Ties the main window to a login: the constructor that takes a user records whether login is on,
 * and on Load sets each top-level menu entry's visibility from that user's flag for the entry's
 * key. An entry's key is the name of the CMenuCode constant whose value equals its int Tag, or
 * else the item's Name. Three static helpers each open the main database through CDBManager, read
 * or write one table, and close it. Two of them read and write the USE_LOGIN row of TbProperty,
 * and the third turns a user's row of TbMenuUseInfo into flags keyed by column name.
 */
using AlteVik;
using DBManager;
using DBManager.DBDefine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace CL_Works_Pro
{
    /// <summary>
    /// frmMain: the logged-in user, the "use login" property and the menus the user may use.
    /// </summary>
    public partial class frmMain
    {
        /// <summary>
        /// 로그인한 사용자 (로그인을 사용하지 않으면 null)
        /// </summary>
        public UserInfo m_userInfo;

        /// <summary>
        /// 로그인 사용 여부
        /// </summary>
        public bool m_blUseLogin;

        /// <summary>
        /// Chaining to this() builds the controls first, so menuMain exists before the Load handler
        /// can walk it.
        /// </summary>
        public frmMain(UserInfo user) : this()
        {
            m_userInfo = user;
            // A null user means login is off, and SetMenuUseInfo then leaves every entry as it is.
            m_blUseLogin = (user != null);

            // Applied when the window opens, after every menu entry is in place.
            this.Load += (sender, e) => SetMenuUseInfo();
        }

        /// <summary>
        /// 사용자가 사용할 수 없는 메뉴를 감춘다. 메뉴 키는 CMenuCode의 이름 (Tag = 메뉴 코드) 또는 메뉴 항목의 Name.
        /// </summary>
        private void SetMenuUseInfo()
        {
            if (m_userInfo == null)
            {
                return;
            }

            // Only the bar's top-level entries are set; their drop-down items keep their own
            // visibility.
            foreach (ToolStripItem item in this.menuMain.Items)
            {
                item.Visible = m_userInfo.GetMenuItemFlag(GetMenuKey(item));
            }
        }

        private static string GetMenuKey(ToolStripItem item)
        {
            // The Tag holds the menu code set by AddMenuEntry, and the key is the name of the
            // literal CMenuCode field with that value.
            if (item.Tag is int)
            {
                foreach (System.Reflection.FieldInfo field in typeof(CMenuCode).GetFields())
                {
                    if (field.IsLiteral && (int)field.GetValue(null) == (int)item.Tag)
                    {
                        return field.Name;
                    }
                }
            }
            // An entry with no int Tag, or whose code matches no constant, is keyed by its Name.
            return item.Name;
        }

        /// <summary>
        /// 로그인 사용 여부 (Main DB의 TbProperty, PropertyID.USE_LOGIN)
        /// </summary>
        public static bool GetUseLoginProperty()
        {
            bool blUseLogin = false;
            int nDBID;
            DataTable tblProperty;
            CDBManager dbManager = new CDBManager();

            // OpenDB returning 1 means the connection is open, and only then is CloseDB needed.
            if (dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                AppDatabase.AppDBConnectInfo(), out nDBID) == 1)
            {
                if (dbManager.SelectCmd(nDBID, "TbProperty", out tblProperty) == 1)
                {
                    foreach (DataRow dr in tblProperty.Rows)
                    {
                        // If several rows carry USE_LOGIN, the last one read decides; a failed
                        // open or a missing row leaves the result false.
                        if (dr["PropertyID"].ToString() == PropertyID.USE_LOGIN)
                        {
                            // Only the exact text "1" turns login on.
                            blUseLogin = dr["PropertyValue"].ToString() == "1";
                        }
                    }
                }
                dbManager.CloseDB(nDBID);
            }

            return blUseLogin;
        }

        /// <summary>
        /// 로그인 사용 여부 저장 (Main DB의 TbProperty, PropertyID.USE_LOGIN)
        /// </summary>
        public static void SetUseLoginProperty(bool blUseLogin)
        {
            int nDBID;
            DataTable tblProperty;
            DataRow drUseLogin = null;
            CDBManager dbManager = new CDBManager();

            if (dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                AppDatabase.AppDBConnectInfo(), out nDBID) != 1)
            {
                return;
            }

            if (dbManager.SelectCmd(nDBID, "TbProperty", out tblProperty) == 1)
            {
                foreach (DataRow dr in tblProperty.Rows)
                {
                    if (dr["PropertyID"].ToString() == PropertyID.USE_LOGIN)
                    {
                        drUseLogin = dr;
                    }
                }
                // With no USE_LOGIN row yet, a new row is added to the table handed to ExcuteCmd.
                if (drUseLogin == null)
                {
                    drUseLogin = tblProperty.NewRow();
                    drUseLogin["PropertyID"] = PropertyID.USE_LOGIN;
                    tblProperty.Rows.Add(drUseLogin);
                }
                // The value is stored as "1" or "0", the text GetUseLoginProperty compares
                // against.
                drUseLogin["PropertyValue"] = blUseLogin ? "1" : "0";

                // ExcuteCmd's result is not checked, so a failed write goes unreported to the
                // caller.
                dbManager.ExcuteCmd(nDBID, "TbProperty", tblProperty);
            }
            dbManager.CloseDB(nDBID);
        }

        /// <summary>
        /// 사용자의 메뉴 사용 정보 (TbMenuUseInfo: UserID와 메뉴마다 사용 여부 컬럼 하나)
        /// </summary>
        public static Dictionary<string, bool> GetMenuUseInfo(string strUserID)
        {
            // The dictionary stays empty on a failed open, a failed select or an unknown user.
            Dictionary<string, bool> dicMenuUse = new Dictionary<string, bool>();
            int nDBID;
            DataTable tblMenuUse;
            CDBManager dbManager = new CDBManager();

            if (dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
                AppDatabase.AppDBConnectInfo(), out nDBID) != 1)
            {
                return dicMenuUse;
            }

            if (dbManager.SelectCmd(nDBID, "TbMenuUseInfo", out tblMenuUse) == 1)
            {
                foreach (DataRow dr in tblMenuUse.Rows)
                {
                    if (dr["UserID"].ToString() != strUserID)
                    {
                        continue;
                    }
                    // Each column other than UserID becomes a key named after the column; if the
                    // user has several rows, later rows overwrite earlier ones.
                    foreach (DataColumn col in tblMenuUse.Columns)
                    {
                        if (col.ColumnName != "UserID")
                        {
                            // DBNull reads as false; for example, a column MENU_PLU holding 1
                            // gives ["MENU_PLU"] = true.
                            dicMenuUse[col.ColumnName] = !Convert.IsDBNull(dr[col]) && Convert.ToBoolean(dr[col]);
                        }
                    }
                }
            }
            dbManager.CloseDB(nDBID);

            return dicMenuUse;
        }
    }
}
