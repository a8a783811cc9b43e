<%@ Page Title="People" Language="C#" MasterPageFile="~/Layout/Site.Master" AutoEventWireup="true" CodeBehind="People.aspx.cs" Inherits="WebRole1.People" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>People</h1>
    <asp:GridView ID="PeopleList" runat="server" AutoGenerateColumns="false"
        OnRowDeleting="PeopleList_RowDeleting" OnSelectedIndexChanging="PeopleList_SelectedIndexChanging">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:HiddenField ID="id" runat="server" Value='<%# Eval("ID") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="fname" HeaderText="First name" HtmlEncode="false" />
            <asp:BoundField DataField="lname" HeaderText="Last name" HtmlEncode="false" />
            <asp:BoundField DataField="phonenumber" HeaderText="Phone" HtmlEncode="false" />
            <asp:CommandField ShowSelectButton="true" ShowDeleteButton="true" />
        </Columns>
    </asp:GridView>
    <asp:HiddenField ID="id" runat="server" />
    <p>First name <asp:TextBox ID="fname" runat="server" /></p>
    <p>Last name <asp:TextBox ID="lname" runat="server" /></p>
    <p>Phone <asp:TextBox ID="phonenumber" runat="server" /></p>
    <asp:Button ID="save" runat="server" Text="Save" OnClick="Save_Click" />
    <asp:Label ID="error" runat="server" EnableViewState="false" />
</asp:Content>
