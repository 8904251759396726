<%@ Page Language="C#" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Utils.Web.UI.WebControls" %>
<script runat="server">
    protected void People_Fill(object sender, EntityFillEventArgs e)
    {
        e.DataSource = Person.Rows(Application).ToList();
    }

    protected void People_Inserted(object sender, EntityEventArgs e)
    {
        var rows = Person.Rows(Application);
        var person = (Person)e.Entity;
        person.Id = rows.Max(p => p.Id) + 1;
        rows.Add(person);
    }

    protected void NewPerson_ItemInserted(object sender, DetailsViewInsertedEventArgs e)
    {
        Grid.DataBind();
    }

    protected void People_Updated(object sender, EntityEventArgs e)
    {
        var rows = Person.Rows(Application);
        var person = (Person)e.Entity;
        rows[rows.FindIndex(p => p.Id == person.Id)] = person;
    }

    protected void Colors_Fill(object sender, EntityFillEventArgs e)
    {
        e.DataSource = ColorItem.All;
    }

    protected void NameNotAdmin(object source, ServerValidateEventArgs args)
    {
        args.IsValid = args.Value != "Admin";
    }
</script>
<html>
<head><title>People</title></head>
<body>
    <form id="form1" runat="server">
        <utils:EntityDatasource ID="People" runat="server" TypeName="Person" OnFill="People_Fill" OnInserted="People_Inserted" OnUpdated="People_Updated" />
        <utils:EntityDatasource ID="Colors" runat="server" TypeName="ColorItem" OnFill="Colors_Fill" />
        <asp:GridView ID="Grid" runat="server" DataSourceID="People" DataKeyNames="Id" AutoGenerateColumns="false" AllowSorting="true" AutoGenerateEditButton="true">
            <Columns>
                <asp:BoundField DataField="Id" HeaderText="Id" ReadOnly="true" SortExpression="Id" />
                <utils:BoundField DataField="Name" HeaderText="Name" SortExpression="Name">
                    <Validators>
                        <utils:RequiredValidator Text="Name is required" />
                        <utils:RegularExpressionValidator ValidationExpression="^[A-Z][a-z]+$" Text="Name starts with a capital" />
                        <utils:CustomValidator Text="Name may not be Admin" OnServerValidator="NameNotAdmin" />
                    </Validators>
                </utils:BoundField>
                <utils:BoundField DataField="Age" HeaderText="Age" SortExpression="Age">
                    <Validators>
                        <utils:CompareValidator Operator="GreaterThanEqual" Type="Integer" ValueToCompare="0" Text="Age is a whole number from 0" />
                    </Validators>
                </utils:BoundField>
                <utils:DateTimeField DataField="Born" HeaderText="Born" DataFormatString="{0:yyyy-MM-dd}" ApplyFormatInEditMode="true">
                    <ExtenderButtonStyle CssClass="calendar" />
                </utils:DateTimeField>
                <utils:DropDownField DataField="ColorId" HeaderText="Color" DataSourceID="Colors" DataTextField="Name" DataValueField="Id" />
                <utils:RadioButtonListField DataField="ShirtColorId" HeaderText="Shirt" DataSourceID="Colors" DataTextField="Name" DataValueField="Id" />
            </Columns>
        </asp:GridView>
        <asp:DetailsView ID="NewPerson" runat="server" DataSourceID="People" DefaultMode="Insert" AutoGenerateRows="false" OnItemInserted="NewPerson_ItemInserted">
            <Fields>
                <utils:BoundField DataField="Name" HeaderText="Name">
                    <Validators>
                        <utils:RequiredValidator Text="Name is required" ValidationGroup="Insert" />
                        <utils:RegularExpressionValidator ValidationExpression="^[A-Z][a-z]+$" Text="Name starts with a capital" ValidationGroup="Insert" />
                    </Validators>
                </utils:BoundField>
                <utils:BoundField DataField="Age" HeaderText="Age" />
                <utils:DateTimeField DataField="Born" HeaderText="Born" DataFormatString="{0:yyyy-MM-dd}" ExtenderButtonType="Button" ExtenderText="..." />
                <utils:DropDownField DataField="ColorId" HeaderText="Color" DataSourceID="Colors" DataTextField="Name" DataValueField="Id" />
                <utils:RadioButtonListField DataField="ShirtColorId" HeaderText="Shirt" DataSourceID="Colors" DataTextField="Name" DataValueField="Id" />
                <asp:CommandField ShowInsertButton="true" ValidationGroup="Insert" />
            </Fields>
        </asp:DetailsView>
        <asp:GridView ID="Shirts" runat="server" DataSourceID="People" AutoGenerateColumns="false">
            <Columns>
                <asp:BoundField DataField="Name" HeaderText="Name" />
                <utils:DropDownField DataField="ShirtColorId" HeaderText="Shirt" ReadType="ReadOnlyFromList" AppendDataBoundItems="true">
                    <Items>
                        <asp:ListItem Value="1" Text="Red" />
                        <asp:ListItem Value="2" Text="Blue" />
                        <asp:ListItem Value="3" Text="Green" />
                    </Items>
                </utils:DropDownField>
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
