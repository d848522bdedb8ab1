/*
 * Runs the Search, StringPlus and VerifyCode web helpers inside a hand-built ASP.NET request, with
 * no web server. Open creates a request for /shop/list.aspx with a chosen query, X-Forwarded-For
 * header and remote address. It wraps that request in an HttpContext and installs it as
 * HttpContext.Current, which the helpers read; each call replaces the previous context. Pages and
 * controls are built in code and passed in, and response bytes are captured in Request.Sent.
 */
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common;
using Xunit;

namespace Tests
{
    public class WebTests
    {
        /// <summary>
        /// A request to http://localhost/shop/list.aspx from a given address, with an optional
        /// X-Forwarded-For header; what the response sends is kept in Sent.
        /// </summary>
        private class Request : SimpleWorkerRequest
        {
            private readonly string forwarded;
            private readonly string remote;
            public readonly MemoryStream Sent = new MemoryStream();

            /// <summary>
            /// The application path /shop is mapped onto the temp folder, and list.aspx is the
            /// requested page, which GetUrlFileName reports.
            /// </summary>
            public Request(string query, string forwarded = null, string remote = "127.0.0.1")
                : base("/shop", Path.GetTempPath(), "list.aspx", query, new StringWriter())
            {
                this.forwarded = forwarded;
                this.remote = remote;
            }

            public override string GetRemoteAddress()
            {
                return remote;
            }

            /// <summary>
            /// ASP.NET asks for headers outside its known set through this override and the next
            /// one, so both must agree on the single X-Forwarded-For header.
            /// </summary>
            public override string GetUnknownRequestHeader(string name)
            {
                return name == "X-Forwarded-For" ? forwarded : null;
            }

            public override string[][] GetUnknownRequestHeaders()
            {
                return forwarded == null ? new string[0][] : new[] { new[] { "X-Forwarded-For", forwarded } };
            }

            /// <summary>
            /// Response bytes land here instead of on a connection, so a test can inspect what
            /// Flush sent.
            /// </summary>
            public override void SendResponseFromMemory(byte[] data, int length)
            {
                Sent.Write(data, 0, length);
            }
        }

        private static Request Open(string query, string forwarded = null, string remote = "127.0.0.1")
        {
            var request = new Request(query, forwarded, remote);
            HttpContext.Current = new HttpContext(request);
            return request;
        }

        [Fact]
        public void QueryFieldsAndSearchUrls()
        {
            Open("page=2&kind=a&Sort=name");
            // Field names match case-insensitively; the value is replaced in place and the other
            // fields keep their spelling.
            Assert.Equal("page=5&kind=a&Sort=name", Search.ReplaceQueryField("PAGE", "5"));
            // A field that is not present is appended at the end.
            Assert.Equal("page=2&kind=a&Sort=name&city=bj", Search.ReplaceQueryField("city", "bj"));
            // Fields named in the exclusion list are dropped, also case-insensitively, and the
            // replaced field then goes last: kind=a remains, and page=1 follows.
            Assert.Equal("kind=a&page=1", Search.ReplaceQueryField("page", "1", new StringCollection { "PAGE", "sort" }));
            // The full URL is built from the host and path of the current request.
            Assert.Equal("http://127.0.0.1/shop/list.aspx?page=3&kind=a&Sort=name", Search.GetFullSearchUrl("page", "3"));
            Assert.Equal("list.aspx", Search.GetUrlFileName());

            // Keys and values go back into a link encoded; a bare token is left out.
            Open("q=%22x%22+y&a%26b=1&flag");
            // Existing keys and values are re-encoded and the bare "flag" token is dropped. The
            // new value is UTF-8 percent-encoded, with the space written as +.
            Assert.Equal("q=%22x%22+y&a%26b=1&page=%e4%b8%ad+1", Search.ReplaceQueryField("page", "中 1"));
            // The exclusion "A&B" matches the decoded key a&b.
            Assert.Equal("q=%22x%22+y&page=1", Search.ReplaceQueryField("page", "1", new StringCollection { "A&B" }));
        }

        [Fact]
        public void SearchStringFromThePagesControls()
        {
            var page = new Page();
            var panel = new Panel();
            var kind = new DropDownList { ID = "fm_kind" };
            kind.Items.Add(new ListItem("all", ""));
            kind.Items.Add(new ListItem("books", "7"));
            kind.SelectedValue = "7";
            panel.Controls.Add(new TextBox { ID = "fm_name", Text = "O'Neil & Co" });
            panel.Controls.Add(new TextBox { ID = "fm_empty" });
            panel.Controls.Add(new TextBox { ID = "note", Text = "skipped" });
            page.Controls.Add(panel);
            page.Controls.Add(kind);
            Open("");
            // Only controls whose ID starts with fm_ and whose value is non-empty are taken, from
            // nested containers too, in tree order. Each value is SQL-quoted, with ' doubled,
            // before it is URL-encoded.
            Assert.Equal("fm_name=O%27%27Neil+%26+Co&fm_kind=7", Search.GetSearchString(page));
            Assert.Equal("http://127.0.0.1/shop/list.aspx?fm_name=O%27%27Neil+%26+Co&fm_kind=7", Search.GetFullSearchUrl(page));
        }

        [Fact]
        public void WhereClauseFormsFromTheQueryString()
        {
            var page = new Page();
            var city = new TextBox { ID = "fm_city" };
            page.Controls.Add(new Panel { Controls = { city } });
            // The part after fm_ picks the comparison: ts gives like '%v%', tf gives like 'v%', rq
            // gives equality, rqe gives >= and rmqe gives <=. The rqe and rmqe values are checked
            // as numbers, so 1a and 2. are rejected. A plain fm_ name gives a quoted equality,
            // names containing ; are skipped, and fields without fm_ are ignored.
            Open("fm_ts_name=bob&fm_tf_title=ab&fm_rq_id=5&fm_rqe_age=18&fm_rmqe_age=60.5&fm_city=O'x&fm_rqe_bad=1a&fm_rmqe_bad=2.&fm_a;b=1&other=1");
            // A table prefix puts the join condition UserId=Id where 1=1 would otherwise go.
            string where = Search.GetSearchString("User");
            Assert.StartsWith(" where UserId=Id  and name like '%bob%' and title like 'ab%' and id='5' and age>= '18' and age<= '60.5'", where);
            Assert.EndsWith(" and city= 'O''x'", where);
            Assert.DoesNotContain("bad", where);
            Assert.DoesNotContain("other", where);
            Assert.DoesNotContain("a;b", where);

            Open("fm_city=O'x");
            // Without a prefix the clause starts with 1=1, so every condition can begin with and.
            Assert.Equal(" where 1=1  and city= 'O''x'", Search.GetSearchString());
            Assert.Equal(" where ShopId=Id  and city= 'O''x'", Search.GetSearchString("Shop", page));
            // Passing a page also copies the query value, unquoted, back into the matching
            // control.
            Assert.Equal("O'x", city.Text);
            Assert.Equal(" where 1=1  and city= 'O''x'", Search.GetSearchString(page.Controls));
            Open("fm_rqe_age=1.5&fm_tf_title=a");
            // Conditions follow the order of the query string.
            Assert.Equal(" where 1=1  and age>= '1.5' and title like 'a%'", Search.GetSearchString(page.Controls));
            Open("");
            Assert.Equal(" where 1=1 ", Search.GetSearchString());
        }

        [Fact]
        public void ValuesFillControlsAndAreReadBack()
        {
            var page = new Page();
            var panel = new Panel();
            var hidden = new HiddenField { ID = "hfId", Value = "42" };
            var button = new LinkButton { ID = "edit" };
            var boxes = new CheckBoxList { ID = "tags" };
            boxes.Items.Add(new ListItem("a", "1"));
            boxes.Items.Add(new ListItem("b", "2"));
            boxes.Items.Add(new ListItem("c", "3"));
            var label = new Label { ID = "title" };
            var check = new CheckBox { ID = "on" };
            panel.Controls.Add(hidden);
            panel.Controls.Add(button);
            panel.Controls.Add(boxes);
            panel.Controls.Add(label);
            panel.Controls.Add(check);
            page.Controls.Add(panel);
            ControlCollection controls = page.Controls;

            // Control IDs match case-insensitively, and a CheckBoxList takes a comma-separated
            // list of the values to select.
            Assert.True(Search.FillValueInControl("TAGS", "1,3", ref controls));
            Assert.Equal(new[] { true, false, true }, new[] { boxes.Items[0].Selected, boxes.Items[1].Selected, boxes.Items[2].Selected });
            // The field name "title_tb" still finds the label named title, and the label's text is
            // HTML-encoded.
            Search.FillValueInControl("title_tb", "<b>标题</b>", ref controls);
            Assert.Equal("&lt;b&gt;标题&lt;/b&gt;", label.Text);
            Search.FillValueInControl("on", "True", ref controls);
            Assert.True(check.Checked);
            // False is returned when no control matches.
            Assert.False(Search.FillValueInControl("missing", "x", ref controls));

            // The sibling control is found by ID through the container of the control passed in.
            Assert.Equal("42", Search.GetControlValue(button, "hfId"));
        }

        [Fact]
        public void VisitorAddressSkipsPrivateForwardedAddresses()
        {
            // Entries may be separated by commas or semicolons, private addresses are skipped, and
            // the first public one is used. The header is believed here because the connection
            // comes from 127.0.0.1.
            Open("", "10.0.0.1, 192.168.1.5;172.16.0.9, 61.135.1.2");
            Assert.Equal("61.135.1.2", StringPlus.GetIPAddress);
            Open("", "202.96.1.1");
            Assert.Equal("202.96.1.1", StringPlus.GetIPAddress);
            // A header value that is not an address falls back to the connection's own address.
            Open("", "unknown", "8.8.4.4");
            Assert.Equal("8.8.4.4", StringPlus.GetIPAddress);
            Open("", null, "1.2.3.4");
            Assert.Equal("1.2.3.4", StringPlus.GetIPAddress);
            // A header the visitor sent itself is not believed, nor a list with no public address.
            Open("", "1.2.3.4", "8.8.4.4");
            Assert.Equal("8.8.4.4", StringPlus.GetIPAddress);
            Open("", "10.0.0.1, 192.168.1.5", "192.168.1.1");
            Assert.Equal("192.168.1.1", StringPlus.GetIPAddress);
        }

        [Fact]
        public void CaptchaImageIsWrittenToTheResponseAsJpeg()
        {
            Request request = Open("");
            HttpContext.Current.Response.Write("text before the image");
            // Whatever was already written is cleared and the JPEG content type is set, so the
            // captured bytes must begin with the JPEG start-of-image marker FF D8 FF.
            new VerifyCode().CreateImageOnPage("5678", HttpContext.Current);
            Assert.Equal("image/jpeg", HttpContext.Current.Response.ContentType);
            // Flush pushes the buffered body through SendResponseFromMemory into Sent.
            HttpContext.Current.Response.Flush();
            byte[] sent = request.Sent.ToArray();
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, new[] { sent[0], sent[1], sent[2] });
        }
    }
}
