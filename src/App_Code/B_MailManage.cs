/*
 * Counts and inserts MailManage rows via DBHelper, each value binding to the @p parameter of its
 * position.
 */
using System;
using EvreTix.Model;

namespace EvreTix.BLL
{
    public class B_MailManage
    {
        //没有该邮件地址(可按状态与订阅类型筛选)则返回true
        public bool SelectByEmail(string mail, string state, string type)
        {
            // An empty state or type skips that filter: state '' with type 'x' counts any row for
            // the address whose type is 'x'.
            return Convert.ToInt32(DBHelper.ExecuteScalar("SELECT COUNT(*) FROM MailManage WHERE Email=@p0 AND (@p1='' OR State=@p1) AND (@p2='' OR SubscribeToType=@p2)", mail, state, type)) == 0;
        }
        public void GetInsert(M_MailManage model)
        {
            DBHelper.ExecuteScalar("INSERT INTO MailManage(Email,Postfix,State,SubscribeToType,UserID,AddTime,BackMostTime) VALUES(@p0,@p1,@p2,@p3,@p4,@p5,@p6)", model.Email, model.Postfix, model.State, model.SubscribeToType, model.UserID, model.AddTime, model.BackMostTime);
        }
    }
}
