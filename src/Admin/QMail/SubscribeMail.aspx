<%@ Page Language="C#" AutoEventWireup="true" CodeFile="SubscribeMail.aspx.cs" Inherits="QMail_SubscribeMail" %>
<!DOCTYPE html>
<html>
<head><title>邮件订阅</title></head>
<body>
<form id="form1" runat="server">
    <input name="email" />
    <asp:Button ID="Button1" runat="server" Text="订阅" OnClick="Button1_Click" />
</form>
</body>
</html>
