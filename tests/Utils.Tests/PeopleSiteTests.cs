/*
 * End-to-end tests of People.aspx run through the shared Site fixture. Each test GETs the page,
 * posts its form back with view state and hand-built fields, and checks the HTML with regular
 * expressions. The helpers cut the HTML into its grid and insert parts, and they find field names
 * by an input's title and postback targets from __doPostBack links. All tests change one
 * Application-state list, so they allow for rows that other tests add. StyleTests checks that
 * field and validator state serializes, and EntityDatasourceTests checks how the data source view
 * sorts and reports totals.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.UI;
using Utils.Web.UI.WebControls;
using Xunit;

namespace Utils.Tests
{
    [Collection("Site")]
    public class PeopleSiteTests
    {
        private readonly Site _site;

        public PeopleSiteTests(Site site)
        {
            _site = site;
        }

        private static string Grid(string html)
        {
            // Takes the text from the grid's id up to the insert form's id, so the grid must
            // render before the form.
            return html.Substring(html.IndexOf("id=\"Grid\""), html.IndexOf("id=\"NewPerson\"") - html.IndexOf("id=\"Grid\""));
        }

        private static string Insert(string html)
        {
            return html.Substring(html.IndexOf("id=\"NewPerson\""));
        }

        private static string[] Names(string html)
        {
            // Takes the name cell that follows a numeric id cell. Only display rows match, because
            // an edit row holds inputs instead of plain text.
            return Regex.Matches(Grid(html), @"<td>\d+</td><td>(\w+)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        private static string Input(string html, string title)
        {
            // Returns the posted name of the input with the given title. It depends on the
            // rendered order name, id, title, and gives an empty string when nothing matches.
            return Regex.Match(html, "name=\"([^\"]*)\" id=\"[^\"]*\" title=\"" + title + "\"").Groups[1].Value;
        }

        private static string Target(string html, string text)
        {
            // Takes the first __doPostBack argument of the link whose text is given. In the HTML
            // the quotes are encoded as &#39;.
            return Regex.Match(html, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;[^&]*&#39;\)"">" + text + "<").Groups[1].Value;
        }

        /// <summary>
        /// The select and radio names are the first ones in the given HTML, so callers pass only
        /// the part holding the one row they post: the insert form or the grid in edit mode.
        /// </summary>
        private static NameValueCollection Row(string html, string target, string name, string age, string born, string color, string shirt)
        {
            return new NameValueCollection
            {
                { "__EVENTTARGET", target }, { "__EVENTARGUMENT", "" },
                { Input(html, "Name"), name }, { Input(html, "Age"), age }, { Input(html, "Born"), born },
                { Regex.Match(html, "<select name=\"([^\"]*)\"").Groups[1].Value, color },
                { Regex.Match(html, "type=\"radio\" name=\"([^\"]*)\"").Groups[1].Value, shirt }
            };
        }

        private static NameValueCollection Event(string target, string argument)
        {
            // Raises a postback event, such as "Grid" with "Edit$0" to edit the first row or
            // "Sort$Name" to sort.
            return new NameValueCollection { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", argument } };
        }

        [Fact]
        public void InsertRow_ValidatesAndAddsThePerson()
        {
            string page = _site.Get("People.aspx");
            string insert = Insert(page);
            Assert.Contains("data-format=\"yyyy-MM-dd\"", insert);
            // The \1 backreference checks that the calendar's popup button is this submit button.
            Assert.Matches("<input type=\"submit\" name=\"[^\"]*btnExtener\" value=\"...\" id=\"(NewPerson_[^\"]*btnExtener)\" /><span [^>]*data-popup-button=\"\\1\"", insert);

            // An empty name fails the required check, and "dee" then fails the capital check. The
            // GET afterwards confirms that neither post added a row.
            string html = _site.Post("People.aspx", page, Row(insert, Target(insert, "Insert"), "", "5", "2020-01-02", "3", "1"));
            Assert.Contains(">Name is required<", Insert(html));
            html = _site.Post("People.aspx", page, Row(insert, Target(insert, "Insert"), "dee", "5", "2020-01-02", "3", "1"));
            Assert.Contains(">Name starts with a capital<", Insert(html));
            Assert.DoesNotContain("Dee", _site.Get("People.aspx"));

            html = _site.Post("People.aspx", page, Row(insert, Target(insert, "Insert"), "Dee", "5", "2020-01-02", "3", "1"));
            // Color 3 shows as Green and shirt 1 as Red.
            Assert.Matches(@"<td>\d+</td><td>Dee</td><td>5</td><td>2020-01-02</td><td>Green</td><td>Red</td>", Grid(html));
        }

        [Fact]
        public void EditRow_HoldsTheBoxesValidatorsListsAndCalendar()
        {
            string page = _site.Get("People.aspx");
            Assert.Contains("<td>1</td><td>Bob</td><td>40</td><td>1985-03-04</td><td>Blue</td><td>Green</td>", Grid(page));
            Assert.Matches("<td>Bob</td><td><select [^>]*>\\s*<option value=\"1\">Red</option>\\s*<option value=\"2\">Blue</option>\\s*<option selected=\"selected\" value=\"3\">Green</option>", page);

            // "Edit$0" puts the first row, Bob, into edit mode.
            string edit = Grid(_site.Post("People.aspx", page, Event("Grid", "Edit$0")));
            Assert.Contains("<input type=\"text\" value=\"Bob\"", edit);
            Assert.Contains("<input type=\"text\" value=\"1985-03-04\"", edit);
            Assert.Contains("<option selected=\"selected\" value=\"2\">Blue</option>", edit);
            Assert.Matches("type=\"radio\" name=\"[^\"]*\" value=\"3\" checked=\"checked\"", edit);
            // Groups: 1 is the button id, 2 the resource handler path, 3 its query and 4 the
            // calendar's target id.
            Match button = Regex.Match(edit, "<input type=\"image\" name=\"[^\"]*\" id=\"([^\"]*btnExtener[^\"]*)\" class=\"calendar\" src=\"/(WebResource.axd)\\?([^\"]*)\" /><span [^>]*data-target=\"([^\"]*)\" data-popup-button=\"\\1\" data-format=\"yyyy-MM-dd\"");
            Assert.True(button.Success, edit);
            // The calendar targets the Born box.
            Assert.Contains("id=\"" + button.Groups[4].Value + "\" title=\"Born\"", edit);
            // The query is HTML-decoded first because &amp; is encoded inside the attribute.
            Assert.Equal(200, _site.Status(button.Groups[2].Value, System.Web.HttpUtility.HtmlDecode(button.Groups[3].Value)));
        }

        [Fact]
        public void Update_ValidatesAndChangesTheRow()
        {
            // "Edit$1" edits the second row, Ann.
            string edit = _site.Post("People.aspx", _site.Get("People.aspx"), Event("Grid", "Edit$1"));
            string grid = Grid(edit);
            // The name "Admin" and the age -1 each fail a validator, and both messages appear in
            // the grid.
            string html = _site.Post("People.aspx", edit, Row(grid, Target(grid, "Update"), "Admin", "-1", "1995-06-08", "3", "1"));
            Assert.Contains(">Name may not be Admin<", Grid(html));
            Assert.Contains(">Age is a whole number from 0<", Grid(html));

            _site.Post("People.aspx", edit, Row(grid, Target(grid, "Update"), "Anna", "31", "1995-06-08", "3", "1"));
            // Only the valid post changes the row, which a fresh GET shows.
            Assert.Contains("<td>2</td><td>Anna</td><td>31</td><td>1995-06-08</td><td>Green</td><td>Red</td>", Grid(_site.Get("People.aspx")));
        }

        [Fact]
        public void Sorting_ByAColumnAscendingThenDescending()
        {
            string html = _site.Post("People.aspx", _site.Get("People.aspx"), Event("Grid", "Sort$Name"));
            string[] names = Names(html);
            Assert.True(names.Length >= 2);
            // The first Sort$Name sorts in ordinal order, and posting it again on the new page
            // reverses that order.
            Assert.Equal(names.OrderBy(n => n, System.StringComparer.Ordinal), names);
            html = _site.Post("People.aspx", html, Event("Grid", "Sort$Name"));
            Assert.Equal(names.Reverse(), Names(html));
        }
    }

    public class StyleTests
    {
        [Fact]
        public void Styles_StayOutOfTheSavedViewState()
        {
            var field = new DateTimeField();
            ((IStateManager)field).TrackViewState();
            field.ExtenderButtonStyle.CssClass = "calendar";
            field.ExtenderButtonStyle = new System.Web.UI.WebControls.Style { CssClass = "picker" };
            // The test has no assert and fails only if serializing the saved state throws, for
            // instance on an object the formatter cannot serialize.
            new ObjectStateFormatter().Serialize(((IStateManager)field).SaveViewState());

            var validator = new RequiredValidator();
            validator.TrackViewState();
            validator.Style = new System.Web.UI.WebControls.Style { CssClass = "error" };
            validator.SetDirty();
            new ObjectStateFormatter().Serialize(validator.SaveViewState());
        }
    }

    public class EntityDatasourceTests
    {
        private static IEnumerable Select(EntityDatasource source, DataSourceSelectArguments arguments)
        {
            // rows is read as soon as Select returns, so the test expects the callback to have run
            // by then.
            IEnumerable rows = null;
            ((IDataSource)source).GetView(string.Empty).Select(arguments, data => rows = data);
            return rows;
        }

        [Fact]
        public void View_SortsInMemoryUnlessCustomAndReportsTheTotalWithCustomPaging()
        {
            var people = new List<Person> { new Person { Name = "Bob", Age = 30 }, new Person { Name = "Ann", Age = 50 }, new Person { Name = "Cy", Age = 10 } };
            var source = new EntityDatasource { EntityType = typeof(Person) };
            // The Fill handler supplies the rows and a total of 42.
            source.Fill += (s, e) => { e.DataSource = people; e.TotalCount = 42; };

            var arguments = new DataSourceSelectArguments("Age DESC");
            // Without custom sorting, the view sorts "Age DESC" in memory: ages 50, 30, 10 give
            // Ann, Bob, Cy.
            Assert.Equal(new[] { "Ann", "Bob", "Cy" }, Select(source, arguments).Cast<Person>().Select(p => p.Name));
            // Without custom paging, TotalRowCount stays at -1.
            Assert.Equal(-1, arguments.TotalRowCount);
            Assert.Equal(new[] { "Cy", "Bob", "Ann" }, Select(source, new DataSourceSelectArguments("Age")).Cast<Person>().Select(p => p.Name));

            source.AllowCustomSorting = true;
            source.AllowCustomPaging = true;
            arguments = new DataSourceSelectArguments("Age DESC");
            // With custom sorting and paging, the handler's list comes back as the same instance,
            // unsorted, and its total of 42 is reported.
            Assert.Same(people, Select(source, arguments));
            Assert.Equal(42, arguments.TotalRowCount);
        }
    }
}
