/*
 * Holds one mail subscription row; B_MailManage.GetInsert writes all seven properties to the
 * MailManage columns of the same names.
 */
using System;

namespace EvreTix.Model
{
    public class M_MailManage
    {
        public DateTime AddTime { get; set; }
        public DateTime BackMostTime { get; set; }
        public string Email { get; set; }
        public string Postfix { get; set; }
        public bool State { get; set; }
        public string SubscribeToType { get; set; }
        public int UserID { get; set; }
    }
}
