<%@ Page Language="C#" %>
<%@ Implements Interface="Utils.Web.QueryStringValidator.IQueryStringValidator" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="Utils.Web.SchemaValidator" %>
<script runat="server">
    // The QueryStringValidator module answers 512 when "name" is missing or empty.
    public Dictionary<string, bool> QueryStringValidators
    {
        get { return new Dictionary<string, bool> { { "name", true }, { "code", false } }; }
    }

    // Each field of the Person schema is checked against the query-string value of the same name.
    protected void Page_Load(object sender, EventArgs e)
    {
        List<string> errors = new List<string>();
        foreach (string field in new[] { "Name", "Code", "Age", "Born" })
            errors.AddRange(SchemaValidators.DefaultProvider.Validate(field, "Person", Request.QueryString[field]));
        Errors.DataSource = errors;
        Errors.DataBind();
        Valid.Visible = errors.Count == 0;
    }
</script>
<html>
<head><title>Validate</title></head>
<body>
    <asp:Repeater ID="Errors" runat="server">
        <ItemTemplate><p class="error"><%# Server.HtmlEncode((string)Container.DataItem) %></p></ItemTemplate>
    </asp:Repeater>
    <p id="Valid" runat="server">All fields are valid.</p>
</body>
</html>
