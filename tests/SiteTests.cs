/*
 * Drives the web site over plain HTTP the way a browser would. SiteFixture starts it once for
 * every class in the Site collection and waits until Default.aspx answers. WebForm holds one
 * downloaded page and posts it back with all its hidden fields plus the fields a test fills in,
 * which is how a Web Forms postback carries its state. The site keeps its data between tests, so
 * each test works with GUID-based names no other row can have.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>Starts the site as the README does, with start-site.sh, and stops it after.</summary>
    public sealed class SiteFixture : IDisposable
    {
        private readonly Process site;

        public SiteFixture()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "start-site.sh"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            site = Process.Start(new ProcessStartInfo("bash", Path.Combine(root, "start-site.sh") + " --no-build") { UseShellExecute = false });
            // Polls every 500 ms; after 120 failed tries, about a minute, the filter is false and
            // the WebException ends the fixture.
            for (var tries = 0; ; tries++)
            {
                try { WebForm.Open("Default.aspx"); return; }
                catch (WebException) when (tries < 120) { Thread.Sleep(500); }
            }
        }

        public void Dispose()
        {
            // With UseShellExecute false the started process is bash itself, so its Id gets the
            // TERM signal; it then has up to 10 seconds to exit.
            Process.Start("kill", "-TERM " + site.Id).WaitForExit();
            site.WaitForExit(10000);
        }
    }

    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>A page as a browser holds it: each post sends its hidden fields back.</summary>
    public class WebForm
    {
        /// <summary>
        /// The name prefix that controls of the content placeholder get in the posted form; Post,
        /// Raise and Value add it so tests can use short names such as lname.
        /// </summary>
        private const string Content = "ctl00$ContentPlaceHolder1$";
        private readonly string page;
        public readonly string Body;

        private WebForm(string page, string body)
        {
            this.page = page;
            Body = body;
        }

        /// <summary>Sends a browser's User-Agent, so the pages come as a browser gets them.</summary>
        private static WebClient Client()
        {
            // A new client for every request keeps no cookies, so only the hidden fields carry
            // state from one request to the next.
            var client = new WebClient { BaseAddress = "http://127.0.0.1:8080/", Encoding = Encoding.UTF8 };
            client.Headers[HttpRequestHeader.UserAgent] = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36";
            return client;
        }

        public static WebForm Open(string page)
        {
            return new WebForm(page, Client().DownloadString(page));
        }

        /// <summary>Posts the form with the given content fields, name then value.</summary>
        public WebForm Post(params string[] fields)
        {
            var values = new NameValueCollection();
            // Every hidden input, such as the view state, is sent back with its HTML-decoded
            // value, or an empty one when it has none.
            foreach (Match input in Regex.Matches(Body, "<input[^>]*type=\"hidden\"[^>]*>"))
                values[Attribute(input.Value, "name")] = Attribute(input.Value, "value") ?? "";
            // Fields come as name, value pairs, and an odd count throws IndexOutOfRangeException;
            // names starting with __ go as they are, others get the prefix, and a given field
            // replaces a hidden one of the same name.
            for (var i = 0; i < fields.Length; i += 2) values[fields[i].StartsWith("__") ? fields[i] : Content + fields[i]] = fields[i + 1];
            return new WebForm(page, Encoding.UTF8.GetString(Client().UploadValues(page, values)));
        }

        /// <summary>What a link or auto-postback control sends: its event target and argument.</summary>
        public WebForm Raise(string control, string argument, params string[] fields)
        {
            // For example, Raise("PeopleList", "Select$3") posts __EVENTTARGET
            // ctl00$ContentPlaceHolder1$PeopleList and __EVENTARGUMENT Select$3, the command a
            // GridView reads as selecting row 3.
            return Post(new[] { "__EVENTTARGET", Content + control, "__EVENTARGUMENT", argument }.Concat(fields).ToArray());
        }

        public string Value(string control)
        {
            // When no input has that name the match is empty, so the result is null, as it is for
            // an input without a value attribute.
            var input = Regex.Match(Body, "<input[^>]*name=\"" + Regex.Escape(Content + control) + "\"[^>]*>").Value;
            return Attribute(input, "value");
        }

        /// <summary>The grid row index of the row that shows the text, or -1.</summary>
        public int Row(string grid, string text)
        {
            // Finds the grid's table by its id ending in _ and the grid name; Skip(2) drops the
            // text before the first <tr> and the header row, so index 0 is the first data row.
            var rows = Regex.Split(Regex.Match(Body, "<table[^>]*_" + grid + "\".*?</table>", RegexOptions.Singleline).Value, "<tr>").Skip(2).ToList();
            // The cell must equal the text exactly as the page writes it, HTML-encoded, which is
            // why the bet tests look for &amp;.
            return rows.FindIndex(r => r.Contains("<td>" + text + "</td>"));
        }

        private static string Attribute(string tag, string name)
        {
            var match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
        }
    }

    [Collection("Site")]
    public class DefaultPageTests
    {
        [Fact]
        public void HomeAndDefaultOpen()
        {
            Assert.Contains("People.aspx", WebForm.Open("").Body);
            Assert.Contains("form1", WebForm.Open("Default.aspx").Body);
        }
    }

    [Collection("Site")]
    public class PeoplePageTests
    {
        /// <summary>Adds a person with a new last name and gives the page and that name.</summary>
        internal static WebForm AddPerson(out string lname)
        {
            lname = "L" + Guid.NewGuid().ToString("N").Substring(0, 8);
            return WebForm.Open("People.aspx").Post("fname", "Ann & Al", "lname", lname, "phonenumber", "555 & 1", "save", "Save");
        }

        [Fact]
        public void AddedPersonIsListed()
        {
            string lname;
            var page = AddPerson(out lname);
            Assert.True(page.Row("PeopleList", lname) >= 0);
            Assert.True(WebForm.Open("People.aspx").Row("PeopleList", lname) >= 0);
        }

        [Fact]
        public void SelectFillsTheFormAndSaveChangesThatPerson()
        {
            string lname;
            var page = AddPerson(out lname);
            page = page.Raise("PeopleList", "Select$" + page.Row("PeopleList", lname));
            Assert.Equal(lname, page.Value("lname"));
            Assert.Equal("555 & 1", page.Value("phonenumber"));

            // Posting the selected id and then finding one row with that last name shows the save
            // changed this person rather than adding another.
            page = page.Post("id", page.Value("id"), "fname", "Anne", "lname", lname, "phonenumber", "777", "save", "Save");

            page = WebForm.Open("People.aspx");
            // Splitting the whole body matches Row only while the grid's rows are the first <tr>
            // tags of the page; +2 skips the text before them and the header.
            var row = Regex.Split(page.Body, "<tr>")[page.Row("PeopleList", lname) + 2];
            Assert.Contains("<td>Anne</td>", row);
            Assert.Contains("<td>777</td>", row);
            Assert.Single(Regex.Matches(page.Body, "<td>" + lname + "</td>"));
        }

        [Fact]
        public void DeleteRemovesThePerson()
        {
            string lname;
            var page = AddPerson(out lname);
            page = page.Raise("PeopleList", "Delete$" + page.Row("PeopleList", lname));
            Assert.Equal(-1, page.Row("PeopleList", lname));
            Assert.Equal(-1, WebForm.Open("People.aspx").Row("PeopleList", lname));
        }

        [Fact]
        public void APersonDeletedMeanwhileIsNotSelectedAndSavingItShowsTheErrorAndKeepsTheForm()
        {
            string lname;
            var page = AddPerson(out lname);
            var row = "$" + page.Row("PeopleList", lname);
            var selected = page.Raise("PeopleList", "Select" + row);
            // The delete is posted from the same earlier page and its answer thrown away; selected
            // still holds the form filled before the delete.
            page.Raise("PeopleList", "Delete" + row);

            Assert.Null(page.Raise("PeopleList", "Select" + row).Value("lname"));
            var refused = selected.Post("id", selected.Value("id"), "fname", "Anne", "lname", lname, "phonenumber", "777", "save", "Save");
            Assert.Contains("The person could not be saved", refused.Body);
            Assert.Equal("777", refused.Value("phonenumber"));
        }
    }

    [Collection("Site")]
    public class BetsPageTests
    {
        /// <summary>Adds a person and opens the Bets page, whose list then holds them.</summary>
        private static WebForm OpenWithNewPerson(out string personId)
        {
            string lname;
            PeoplePageTests.AddPerson(out lname);
            var page = WebForm.Open("Bets.aspx");
            // The list shows people as last name, first name, with & encoded, and the option value
            // holds the id's digits; with no match the id is an empty string.
            personId = Regex.Match(page.Body, "<option value=\"(\\d+)\">" + lname + ", Ann &amp; Al</option>").Groups[1].Value;
            return page;
        }

        private static WebForm Choose(WebForm page, string personId)
        {
            // This is what a change of the _person list posts: the list as event target with no
            // argument, plus its new value.
            return page.Raise("_person", "", "_person", personId);
        }

        private static WebForm AddBet(WebForm page, string personId, out string bet)
        {
            bet = "E" + Guid.NewGuid().ToString("N").Substring(0, 8);
            return page.Post("_person", personId, "_event", bet, "_value", "5", "save", "Save");
        }

        [Fact]
        public void AddedBetIsListedOnlyWhenItsPersonIsChosen()
        {
            string first, second, bet;
            OpenWithNewPerson(out first);
            var page = AddBet(OpenWithNewPerson(out second), first, out bet);

            Assert.Equal(-1, Choose(page, second).Row("BetList", bet));
            Assert.True(Choose(page, first).Row("BetList", bet) >= 0);
        }

        [Fact]
        public void SelectFillsTheFormAndSaveChangesThatBet()
        {
            string person;
            var bet = "E" + Guid.NewGuid().ToString("N").Substring(0, 8) + " & 1";
            var shown = bet.Replace("&", "&amp;");
            var page = Choose(OpenWithNewPerson(out person).Post("_person", person, "_event", bet, "_value", "5", "save", "Save"), person);
            page = page.Raise("BetList", "Select$" + page.Row("BetList", shown), "_person", person);
            Assert.Equal(bet, page.Value("_event"));
            Assert.Equal("5", page.Value("_value"));

            page = page.Post("_id", page.Value("_id"), "_person", person, "_event", bet + "x", "_value", "7.5", "save", "Save");

            page = Choose(page, person);
            // The old event text is gone and the new one is listed with 7.5, so the bet was
            // changed, not added again.
            Assert.Equal(-1, page.Row("BetList", shown));
            Assert.Contains("<td>7.5</td>", Regex.Split(page.Body, "<tr>")[page.Row("BetList", shown + "x") + 2]);
        }

        [Fact]
        public void DeleteRemovesTheBet()
        {
            string person, bet;
            var page = Choose(AddBet(OpenWithNewPerson(out person), person, out bet), person);
            page = page.Raise("BetList", "Delete$" + page.Row("BetList", bet), "_person", person);
            Assert.Equal(-1, page.Row("BetList", bet));
        }

        [Fact]
        public void ABetDeletedMeanwhileIsNotSelectedAndSavingItShowsTheErrorAndKeepsTheForm()
        {
            string person, bet;
            var page = Choose(AddBet(OpenWithNewPerson(out person), person, out bet), person);
            var row = "$" + page.Row("BetList", bet);
            var selected = page.Raise("BetList", "Select" + row, "_person", person);
            page.Raise("BetList", "Delete" + row, "_person", person);

            Assert.Null(page.Raise("BetList", "Select" + row, "_person", person).Value("_event"));
            var refused = selected.Post("_id", selected.Value("_id"), "_person", person, "_event", bet + "x", "_value", "7", "save", "Save");
            Assert.Contains("The bet could not be saved", refused.Body);
            Assert.Equal(bet + "x", refused.Value("_event"));
        }

        [Fact]
        public void SaveWithoutEventValueOrPersonIsRefusedWithTheValidatorsMessage()
        {
            string person;
            var page = OpenWithNewPerson(out person);
            // A check in the browser would stop the post, and so the server's message.
            Assert.DoesNotContain("Page_Validators", page.Body);
            // Each post leaves exactly one of the three required fields empty, and all start from
            // the same page.
            var refused = new[]
            {
                page.Post("_person", person, "_event", "", "_value", "5", "save", "Save"),
                page.Post("_person", person, "_event", "E", "_value", "", "save", "Save"),
                page.Post("_person", "", "_event", "E", "_value", "5", "save", "Save")
            };

            Assert.Contains("<span class=\"callout\">Enter the event.</span>", refused[0].Body);
            Assert.Contains("<span class=\"callout\">Enter the value.</span>", refused[1].Body);
            Assert.Contains("<span class=\"callout\">Choose a person.</span>", refused[2].Body);
            // No refused page shows a grid row, and choosing the person afterwards shows none, so
            // nothing was saved.
            Assert.All(refused, r => Assert.DoesNotContain("<td>", r.Body));
            Assert.DoesNotContain("<td>", Choose(page, person).Body);
        }
    }
}
