<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WebRole1.Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Little Black Book</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>Little Black Book</h1>
        <ul>
            <li><a href="People.aspx">People</a></li>
            <li><a href="Bets.aspx">Bets</a></li>
        </ul>
    </form>
</body>
</html>
