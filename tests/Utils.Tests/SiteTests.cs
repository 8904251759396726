/*
 * Site tests for the Default.aspx menu, the query-string module and the schema validator provider
 * on Validate.aspx, plus unit tests that build validators and providers directly. At the top level
 * the menu renders its script and one table per top-level row. A request with parentid and
 * ParentLevel writes a script that fills the parent's cell. Each level indents by two more &nbsp;.
 */
using System.Configuration;
using System.Data;
using System.IO;
using System.Collections.Generic;
using Utils.Web.SchemaValidator;
using Xunit;

namespace Utils.Tests
{
    [Collection("Site")]
    public class MenuAndValidationSiteTests
    {
        private readonly Site _site;

        public MenuAndValidationSiteTests(Site site)
        {
            _site = site;
        }

        [Fact]
        public void Menu_RendersTheScriptAndOneTablePerTopLevelRow()
        {
            string html = _site.Get("Default.aspx");
            Assert.Contains("function dmenuloadThreadFollow(t_id,b_id)", html);
            // Two tables stand for the two top-level rows. Fruit has children (follow.gif,
            // loaded='no') and Vegetables has none (nofollow.gif). Children such as Apple are not
            // rendered at this level.
            Assert.Equal(2, html.Split(new[] { "<TABLE " }, System.StringSplitOptions.None).Length - 1);
            Assert.Contains("onclick='dmenuloadThreadFollow(1,0)'", html);
            Assert.Contains("<IMG id='dmenufollowImg1' src='images/follow.gif' loaded='no'><A target=mainFrame href=Validate.aspx?name=Fruit title='All fruit'>", html);
            Assert.Contains("<IMG id='dmenufollowImg2' src='images/nofollow.gif'>Vegetables</TD>", html);
            Assert.DoesNotContain("Apple", html);
        }

        [Fact]
        public void Menu_ChildLevelFillsTheParentFrameIndentedOnceMore()
        {
            // The children of row 1 at level 0 fill the parent frame's dmenufollowTd1 and are
            // indented by two &nbsp;.
            string html = _site.Get("Default.aspx", "parentid=1&ParentLevel=0");
            Assert.Contains("parent.dmenufollowTd1.innerHTML=", html);
            Assert.Contains("onclick='dmenuloadThreadFollow(3,1)' anign=center>&nbsp;&nbsp;<IMG id='dmenufollowImg3'", html);
            Assert.Contains("<A target=_self href=Validate.aspx?name=Apple", html);
            Assert.Contains("&nbsp;&nbsp;<IMG id='dmenufollowImg4' src='images/nofollow.gif'>Pear", html);
            Assert.DoesNotContain("Fruit", html);

            html = _site.Get("Default.aspx", "parentid=3&ParentLevel=1");
            // Level 1 gives four &nbsp;.
            Assert.Contains("&nbsp;&nbsp;&nbsp;&nbsp;<IMG id='dmenufollowImg5'", html);

            // A non-numeric id, a non-numeric level and the level 1000 each produce neither script
            // nor table.
            foreach (string query in new[] { "parentid=1x&ParentLevel=0", "parentid=1&ParentLevel=x", "parentid=1&ParentLevel=1000" })
            {
                html = _site.Get("Default.aspx", query);
                Assert.DoesNotContain("SCRIPT", html);
                Assert.DoesNotContain("<TABLE", html);
            }
        }

        [Fact]
        public void QueryStringModule_Answers512ForAMissingOrEmptyRequiredKey()
        {
            // A missing name, an empty name, or only another key each give 512; once name is
            // present the page answers 200.
            Assert.Equal(512, _site.Status("Validate.aspx", ""));
            Assert.Equal(512, _site.Status("Validate.aspx", "name="));
            Assert.Equal(512, _site.Status("Validate.aspx", "code=ABC"));
            Assert.Equal(200, _site.Status("Validate.aspx", "name=Ann"));
        }

        [Fact]
        public void Page_ShowsTheProvidersErrorTexts()
        {
            // Each invalid value shows its own provider message.
            string html = _site.Get("Validate.aspx", "name=A1&code=abc&age=x&born=2020-13-01");
            Assert.Contains("<p class=\"error\">Name takes 2 to 10 letters, no digits</p>", html);
            Assert.Contains("<p class=\"error\">Code is three capitals</p>", html);
            Assert.Contains("<p class=\"error\">Age is a whole number</p>", html);
            Assert.Contains("<p class=\"error\">Born is a date as yyyy-MM-dd</p>", html);

            html = _site.Get("Validate.aspx", "name=Ann");
            // A missing code is reported as required, and the all-valid message is hidden while
            // any error shows.
            Assert.Contains("<p class=\"error\">Code is required</p>", html);
            Assert.DoesNotContain("All fields are valid.", html);

            html = _site.Get("Validate.aspx", "name=Ann&code=ABC&age=30&born=2020-12-01");
            Assert.DoesNotContain("class=\"error\"", html);
            Assert.Contains("All fields are valid.", html);
        }

        [Fact]
        public void Provider_RefusesAnUnknownSchemaOrField()
        {
            // A known schema and field give an empty array. An unknown schema or field throws
            // InvalidExpressionException.
            Assert.Empty(_site.Host.Validate("Age", "Person", "41"));
            Assert.Throws<InvalidExpressionException>(() => _site.Host.Validate("Age", "Animal", "41"));
            Assert.Throws<InvalidExpressionException>(() => _site.Host.Validate("Weight", "Person", "41"));
        }
    }

    public class SchemaValidatorTests
    {
        /// <summary>
        /// Every member returns null, because this provider is used only to test how Initialize
        /// reads "enabled".
        /// </summary>
        private class Provider : SchemaValidatorProvider
        {
            public override SchemaNodeCollection GetSchemas() { return null; }
            public override SchemaFieldNodeCollection GetFields(string schemaName) { return null; }
            public override SchemaFieldValidatorNodeCollection GetValidators(string fieldName, string schemaName) { return null; }
            public override string[] Validate(string fieldName, string schemaName, object obj) { return null; }
        }

        /// <summary>
        /// Builds the attributes from alternating keys and values.
        /// </summary>
        private static Dictionary<string, string> Attributes(params string[] pairs)
        {
            var attributes = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                attributes[pairs[i]] = pairs[i + 1];
            return attributes;
        }

        [Fact]
        public void Validators_PassEmptyValuesAndCheckTheRest()
        {
            var required = new RequiredValidator(Attributes());
            // Only the required validator fails null and empty input.
            Assert.False(required.Validate(null));
            Assert.False(required.Validate(""));
            Assert.True(required.Validate("x"));

            var text = new Utils.Web.SchemaValidator.StringValidator(Attributes("MinLength", "2", "MaxLength", "3", "InvalidCharacters", "!"));
            // An empty value passes. Otherwise the length must be 2 to 3, and "!" is refused.
            Assert.True(text.Validate(""));
            Assert.True(text.Validate("abc"));
            Assert.False(text.Validate("a"));
            Assert.False(text.Validate("abcd"));
            Assert.False(text.Validate("a!"));
            // With an empty MinLength, the test expects even "ab" to fail.
            Assert.False(new Utils.Web.SchemaValidator.StringValidator(Attributes("MinLength", "", "MaxLength", "3", "InvalidCharacters", "")).Validate("ab"));

            var pattern = new RegularExpresionValidator(Attributes("reqex", @"\d+"));
            // The pattern may match anywhere, so "a1" passes because it contains a digit.
            Assert.True(pattern.Validate("a1"));
            Assert.False(pattern.Validate("ab"));

            var integer = new DataTypeValidator(Attributes("DataType", "Integer"));
            // Integer accepts a sign but not a decimal point.
            Assert.True(integer.Validate("-12"));
            Assert.False(integer.Validate("1.5"));

            // The value must match the format exactly and be a real date, so 31/02 fails. Null
            // passes.
            var date = new DateValidator(Attributes("DateFormat", "dd/MM/yyyy"));
            Assert.True(date.Validate(null));
            Assert.True(date.Validate("31/12/2020"));
            Assert.False(date.Validate("2020-12-31"));
            Assert.False(date.Validate("31/02/2020"));
        }

        [Fact]
        public void XmlProvider_NeedsItsFile()
        {
            var provider = new XmlSchemavalidatorProvider();
            // With no settings, Initialize looks for ".\web.validators" and throws
            // FileNotFoundException naming that file.
            var e = Assert.Throws<FileNotFoundException>(() => provider.Initialize("missing", new System.Collections.Specialized.NameValueCollection()));
            Assert.Equal(".\\web.validators", e.FileName);
        }

        [Fact]
        public void Provider_IsEnabledUnlessItsConfigurationSaysFalse()
        {
            var provider = new Provider();
            provider.Initialize("plain", new System.Collections.Specialized.NameValueCollection());
            // A provider is enabled unless "enabled" is set to "false".
            Assert.True(provider.Enabled);
            provider = new Provider();
            provider.Initialize("off", new System.Collections.Specialized.NameValueCollection { { "enabled", "false" } });
            Assert.False(provider.Enabled);
        }
    }
}
