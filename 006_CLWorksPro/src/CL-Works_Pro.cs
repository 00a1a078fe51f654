using System;
using System.Collections.Generic;

namespace CL_Works_Pro
{
    /// <summary>
    /// 사용자 정보를 갖는 Model class
    /// </summary>
    public class UserInfo
    {
        //ID
        public string UserID { get; set; }

        //비밀번호
        public string Password { get; set; }

        //회원구분 (고객, 판매원, 관리자)
        public Int32 Level { get; set; }

        /// <summary>
        /// Menu name to allowed flag. May be null, in which case every lookup is denied and every
        /// set is ignored.
        /// </summary>
        public Dictionary<string, bool> MenuUseInfo { get; set; }


        //생성자
        public UserInfo(string UserID, string Password, Int32 Level, Dictionary<string, bool> MenuUseInfo)
        {
            this.UserID = UserID;
            this.Password = Password;
            this.Level = Level;
            // The dictionary is stored as given, not copied, so later changes through
            // SetMenuItemFlag are seen by whoever passed it in.
            this.MenuUseInfo = MenuUseInfo;
        }


        /// <summary>
        /// 메뉴 사용 정보를 반환합니다.
        /// </summary>
        /// <param name="strMenu"></param>
        /// <returns></returns>
        public bool GetMenuItemFlag(string strMenu)
        {
            // A menu missing from the dictionary is denied even for level 0, because this check
            // runs before the level test.
            if (this.MenuUseInfo == null || !this.MenuUseInfo.ContainsKey(strMenu))
            {
                return false;
            }
            // Level 0 is allowed every menu that has an entry, whatever its flag.
            return (this.Level == 0 || this.MenuUseInfo[strMenu]) ? true : false;
        }


        /// <summary>
        /// 메뉴 사용 정보를 설정합니다.
        /// </summary>
        /// <param name="strMenu"></param>
        /// <param name="blFlag"></param>
        public void SetMenuItemFlag(string strMenu, bool blFlag)
        {

            // With no dictionary the call does nothing, so flags can't be recorded until one is
            // assigned.
            if (this.MenuUseInfo != null)
            {
                if (this.MenuUseInfo.ContainsKey(strMenu))
                {
                    this.MenuUseInfo[strMenu] = blFlag;
                }
                else
                {
                    this.MenuUseInfo.Add(strMenu, blFlag);
                }
            }
        }

    }

    /// <summary>
    /// 키/값 쌍으로 값을 전달합니다. Form 생성자 인자 형태로 사용.
    /// </summary>
    public class Args
    {
        /// <summary>
        /// key/value 값을 갖는 정보
        /// </summary>
        private Dictionary<string, string> m_dicArgs = new Dictionary<string, string>();

        /// <summary>
        /// Create a new instance of the Args class
        /// </summary>
        public Args()
        {
        }

        /// <summary>
        /// 인자 추가 함수
        /// </summary>
        public void Add(string strKey, string strValue)
        {
            // A repeated key overwrites the earlier value instead of throwing, so the last Add
            // wins.
            if (this.m_dicArgs.ContainsKey(strKey))
            {
                this.m_dicArgs[strKey] = strValue;
            }
            else
            {
                this.m_dicArgs.Add(strKey, strValue);
            }
        }

        /// <summary>
        /// 인자값을 가져옵니다.
        /// </summary>
        public string Get(string strKey)
        {
            // A missing key gives an empty string rather than an exception, so callers can't tell
            // a missing key from one set to empty.
            if (!this.m_dicArgs.ContainsKey(strKey))
            {
                return string.Empty;
            }
            else
            {
                return this.m_dicArgs[strKey];
            }
        }

    }
}
