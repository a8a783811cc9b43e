<%@ Page Title="Bets" Language="C#" MasterPageFile="~/Layout/Site.Master" AutoEventWireup="true" CodeBehind="Bets.aspx.cs" Inherits="WebRole1.Bets" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit" TagPrefix="ajaxToolkit" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Bets</h1>
    <asp:HiddenField ID="_id" runat="server" />
    <p>Person
        <asp:DropDownList ID="_person" runat="server" AutoPostBack="true">
            <asp:ListItem Text="" Value="" />
        </asp:DropDownList>
        <asp:RequiredFieldValidator ID="ReqVal_Person" runat="server" ControlToValidate="_person" Display="None" ErrorMessage="Choose a person." />
        <ajaxToolkit:ValidatorCalloutExtender ID="ReqValPop_Person" runat="server" TargetControlID="ReqVal_Person" />
    </p>
    <p>Event
        <asp:TextBox ID="_event" runat="server" />
        <asp:RequiredFieldValidator ID="ReqVal_Event" runat="server" ControlToValidate="_event" Display="None" ErrorMessage="Enter the event." />
        <ajaxToolkit:ValidatorCalloutExtender ID="ReqValPop_Event" runat="server" TargetControlID="ReqVal_Event" />
    </p>
    <p>Value
        <asp:TextBox ID="_value" runat="server" />
        <asp:RequiredFieldValidator ID="ReqVal_Value" runat="server" ControlToValidate="_value" Display="None" ErrorMessage="Enter the value." />
        <ajaxToolkit:ValidatorCalloutExtender ID="ReqValPop_Value" runat="server" TargetControlID="ReqVal_Value" />
    </p>
    <asp:Button ID="save" runat="server" Text="Save" OnClick="Save_Click" />
    <asp:Label ID="_error" runat="server" EnableViewState="false" />
    <asp:GridView ID="BetList" runat="server" AutoGenerateColumns="false"
        OnRowDeleting="BetList_RowDeleting" OnSelectedIndexChanging="BetList_SelectedIndexChanging">
        <Columns>
            <asp:TemplateField>
                <ItemTemplate><asp:HiddenField ID="id" runat="server" Value='<%# Eval("id") %>' /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="event" HeaderText="Event" HtmlEncode="false" />
            <asp:BoundField DataField="value" HeaderText="Value" />
            <asp:CommandField ShowSelectButton="true" ShowDeleteButton="true" CausesValidation="false" />
        </Columns>
    </asp:GridView>
</asp:Content>
