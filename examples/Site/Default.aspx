<%@ Page Language="C#" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
    // The menu's rows: id, text, parent id, title, link, target, (unused), open and close image, row style.
    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable table = new DataTable();
        foreach (string column in new[] { "Id", "Text", "ParentId", "Title", "Link", "Target", "Unused", "OpenImage", "CloseImage", "RowStyle" })
            table.Columns.Add(column, column.EndsWith("Id") ? typeof(int) : typeof(string));
        table.Rows.Add(1, "Fruit", 0, "All fruit", "Validate.aspx?name=Fruit", null, null, null, null, null);
        table.Rows.Add(2, "Vegetables", 0, "All vegetables", null, null, null, null, null, null);
        table.Rows.Add(3, "Apple", 1, "Apples", "Validate.aspx?name=Apple", "_self", null, null, null, null);
        table.Rows.Add(4, "Pear", 1, "Pears", null, null, null, null, null, null);
        table.Rows.Add(5, "Cox", 3, "Cox apples", null, null, null, null, null, null);
        Menu.DataTableSource = table;
        Menu.DataBind();
    }
</script>
<html>
<head><title>Menu</title></head>
<body>
    <form id="form1" runat="server">
        <dmenu:Dmenu ID="Menu" runat="server" />
    </form>
</body>
</html>
