using System;
using System.Web;
using EvreTix.Model;

namespace EvreTix.BLL
{
    public class B_User
    {
        //按Cookie"Login"中的用户名与密码取得登录用户，未登录则返回空用户
        public M_UserInfo GetLogin()
        {
            M_UserInfo info = new M_UserInfo();
            HttpCookie cookie = HttpContext.Current.Request.Cookies["Login"];
            if (cookie != null)
            {
                object id = DBHelper.ExecuteScalar("SELECT UserID FROM UserInfo WHERE UserName=@p0 AND UserPwd=@p1", cookie["UserName"], cookie["UserPwd"]);
                if (id != null)
                {
                    info.UserID = Convert.ToInt32(id);
                    info.UserName = cookie["UserName"];
                }
            }
            return info;
        }
    }
}
