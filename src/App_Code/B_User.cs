/*
 * Finds the current request's user by matching the Login cookie's name and hashed password against
 * UserInfo.
 */
using System;
using System.Web;
using EvreTix.Model;

namespace EvreTix.BLL
{
    public class B_User
    {
        //按Cookie"Login"中的用户名与密码摘要(非明文)取得登录用户，库中UserPwd存该摘要的SHA-256，未登录则返回空用户
        public M_UserInfo GetLogin()
        {
            M_UserInfo info = new M_UserInfo();
            HttpCookie cookie = HttpContext.Current.Request.Cookies["Login"];
            if (cookie != null)
            {
                // The cookie value is hashed as UTF-8 with SHA-256 and written as uppercase hex
                // with the dashes removed; appending "" turns a missing value into an empty
                // string.
                object id = DBHelper.ExecuteScalar("SELECT UserID FROM UserInfo WHERE UserName=@p0 AND UserPwd=@p1", cookie["UserName"], BitConverter.ToString(System.Security.Cryptography.SHA256.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(cookie["UserPwd"] + ""))).Replace("-", ""));
                // No match gives null, which leaves UserID at 0.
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
