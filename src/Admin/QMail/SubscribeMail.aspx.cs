/*
 * Handles a mail subscription request for the posted email address. The request comes from a form
 * post with up=true on first load, or from the button. A valid, unused address gets a confirmation
 * mail built from the site's QMail template. Only when that mail is sent is an unconfirmed
 * subscription row stored. Each outcome ends with a script alert that sends the browser back to
 * the referring page.
 */
using System;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.Components;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class QMail_SubscribeMail : System.Web.UI.Page
{
    B_User buser = new B_User();
    B_MailManage bmm = new B_MailManage();
    M_MailManage mm = new M_MailManage();
    /// <summary>
    /// Set again from the Referer header on every load, and used as the return address in every
    /// alert script.
    /// </summary>
    string url = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        url = Request.ServerVariables["http_referer"];
        if (!IsPostBack)
        {
            // On first load, a form post with up=true runs the subscription directly, so the
            // button is not needed.
            if (Request.Form["up"] == "true")
            {
                this.actions();
            }
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        this.actions();
    }
    public void actions()
    {
        M_UserInfo minfo = buser.GetLogin();
        // Mails to users who are not logged in use this default name in place of {UserName}.
        string uName = "朋友";
        if (!string.IsNullOrEmpty(minfo.UserName))
            uName = minfo.UserName;//没有用户名则用朋友替代
        string strType = "";
        if (Request.QueryString["type"] != null)
        {
            strType = Server.HtmlEncode(Request.QueryString["type"]);
        }
        // An empty or malformed address falls through with no response written at all, so the user
        // gets no alert and no redirect.
        if (Request.Form["email"] != "" && System.Text.RegularExpressions.Regex.IsMatch(Request.Form["email"], @"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            // A true result leads to sending the mail. A false result is treated as a duplicate
            // for this address and type.
            if (bmm.SelectByEmail(Request.Form["email"], "", strType))
            {
                // Spaces are turned into &nbsp; before the link is inserted, so the spaces inside
                // the generated anchor tag are left untouched.
                string strContent = SiteConfig.QMail.RegValidateContext.Replace(" ", "&nbsp;");
                string validate = "{Url}";  //替换后台的{Url}为页面中提交的邮箱
                string MailBody = strContent.Replace(validate, "<a href='" + SiteConfig.SiteInfo.SiteUrl + "/QMail/MailTo.aspx?Mail=" + HttpUtility.UrlEncode(Request.Form["email"]) + "'>" + SiteConfig.SiteInfo.SiteUrl + "/QMail/MailTo.aspx?Mail=" + HttpUtility.UrlEncode(Request.Form["email"].Trim()) + "</a>").Replace("{UserName}", uName).Replace("\n", "<br/>");//XHEditor使用的换行符为\n
                MailBody = MailBody.Replace("<a$", "<a ");
                string strBody = "<html>\n<title>标题</title>\n<body>\n<TABLE border=0 width='95%' align=center>\n<TBODY>\n<TR>\n<TD valign=middle align=top>\n" +
                              "内容\n<center><font color=red>签名</font>\n" +
                              "</TD></TR></TBODY></TABLE><br><hr width=95% size=1>\n</body>\n</html>";

                // The content is substituted first, so any 标题 or 签名 text inside the configured
                // body is also replaced by the title and site name.
                if (SendMail(Request.Form["email"], SiteConfig.MailConfig.MailFrom, SiteConfig.QMail.RegValidateTitle, strBody.Replace("内容", MailBody).Replace("标题", SiteConfig.QMail.RegValidateTitle).Replace("签名", SiteConfig.SiteInfo.SiteName), SiteConfig.MailConfig.MailServerUserName, SiteConfig.MailConfig.MailServerPassWord, SiteConfig.MailConfig.MailServer))
                {
                    mm.AddTime = System.DateTime.Now;
                    mm.BackMostTime = System.DateTime.Now;
                    mm.Email = Request.Form["email"].ToLower();
                    mm.Postfix = Request.Form["email"].Substring(Request.Form["email"].LastIndexOf("@") + 1, Request.Form["email"].Length - (Request.Form["email"].Trim().LastIndexOf("@") + 1));
                    // The row starts as unconfirmed.
                    mm.State = false;
                    mm.SubscribeToType = strType;
                    mm.UserID = minfo.UserID;
                    // Nothing is stored when sending fails, so the address can be submitted again.
                    bmm.GetInsert(mm);
                    Response.Write("<script>alert('提交成功,请前去邮箱查收确认才能开通订阅!');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>");
                }
                else
                {
                    Response.Write("<script>alert('邮件发送失败');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>");
                }
            }
            else
            {
                Response.Write("<script>alert('该邮件地址已存在！请重新输入！');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>");
            }
        }
    }
    /// <summary>
    /// Sends an HTML message in UTF-8, showing the site name as the sender, through the given host
    /// using the given credentials. Any exception during sending is caught and returned as false,
    /// which the caller reports as a send failure.
    /// </summary>
    public static bool SendMail(string ToMail, string FromMail, string MailSubject, string MailBody, string FromMailUn, string FromMailpwd, string Smtp)
    {
        System.Net.Mail.MailMessage objMail = new System.Net.Mail.MailMessage();
        objMail.To.Add(ToMail);
        objMail.From = new System.Net.Mail.MailAddress(FromMail, SiteConfig.SiteInfo.SiteName, System.Text.Encoding.UTF8);

        objMail.Subject = MailSubject;
        objMail.SubjectEncoding = System.Text.Encoding.UTF8;
        objMail.Body = MailBody;
        objMail.BodyEncoding = System.Text.Encoding.UTF8;
        objMail.IsBodyHtml = true;
        objMail.Priority = System.Net.Mail.MailPriority.Normal;
        System.Net.Mail.SmtpClient SmtpClient = new System.Net.Mail.SmtpClient();
        SmtpClient.Credentials = new System.Net.NetworkCredential(FromMailUn, FromMailpwd);
        SmtpClient.Host = Smtp;

        try
        {
            SmtpClient.Send(objMail);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
