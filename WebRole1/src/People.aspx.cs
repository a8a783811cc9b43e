/*
 * Lists, edits, adds and deletes people through a data-service context built on every request in
 * Page_Load. Grid row commands take the person id from each row's hidden "id" field and cancel the
 * grid's own handling. They then call DeletePerson or FillPersonForEdit, both of which look the
 * person up through GetPerson. The hidden id field carries the edited person across postbacks: 0
 * or below means Save adds, anything else updates. Page_PreRender rebinds the whole list after
 * those handlers, so it shows the result of a delete or save.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using AjaxControlToolkit;
using WebRole1.LittleBlackBook.Data;

namespace WebRole1
{
    public partial class People : Page
    {
        #region [ Class Members ]
        /// <summary>
        /// Created in Page_Load and used by every handler that runs after it.
        /// </summary>
        private LittleBlackBookEntities lbbContext = null;
        private Uri svrUrl = new Uri(System.Configuration.ConfigurationManager.AppSettings["DataServiceUrl"]);
        #endregion

        #region [ Event Handlers ]
        protected void Page_Load(object sender, EventArgs e)
        {
            lbbContext = new LittleBlackBookEntities(svrUrl);
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // All people are fetched on each request, with no filter or paging.
            PeopleList.DataSource = lbbContext.people;
            PeopleList.DataBind();
        }

        protected void PeopleList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            var grdView = sender as GridView;
            if (grdView != null)
            {
                // An empty or unparsable hidden value gives id 0.
                var id = grdView.Rows[e.RowIndex].FindControl("id") as HiddenField;
                if (id != null)
                {
                    var personId = 0;
                    int.TryParse(id.Value, out personId);

                    this.DeletePerson(personId);
                }
            }

            // this cancels the normal action of the buildin GridView datasource commander
            e.Cancel = true;
        }

        protected void PeopleList_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            var grdView = sender as GridView;
            if (grdView != null)
            {
                var id = grdView.Rows[e.NewSelectedIndex].FindControl("id") as HiddenField;

                if (id != null)
                {
                    var personId = 0;
                    int.TryParse(id.Value, out personId);

                    this.FillPersonForEdit(personId);
                }
            }

            // this cancels the normal action of the buildin GridView datasource commander
            e.Cancel = true;
        }

        private void DeletePerson(int personId)
        {
            try
            {
                // Errors are caught and dropped, so a failed delete shows no message.
                var person = this.GetPerson(personId);

                this.lbbContext.DeleteObject(person);
                this.lbbContext.SaveChanges();
            }
            catch (Exception ex) {}
        }

        private void FillPersonForEdit(int personId)
        {
            var person = this.GetPerson(personId);
            if (person == null) return;

            // Storing the id switches the next Save from adding to updating this person.
            id.Value = personId.ToString();
            // Stored HTML-encoded; the edit boxes take the text as typed.
            fname.Text = HttpUtility.HtmlDecode(person.fname);
            lname.Text = HttpUtility.HtmlDecode(person.lname);
            phonenumber.Text = HttpUtility.HtmlDecode(person.phonenumber);
        }

        private people GetPerson(int personId)
        {
            try
            {
                // Gives null both when no person matches and when the query throws.
                return this.lbbContext.people.Where(p => p.ID == personId).FirstOrDefault();
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        #endregion

        #region [ Save Button Stuff ]
        protected void Save_Click(object sender, EventArgs e)
        {
            if (this.Page.IsValid)
            {
                var personId = 0;
                // An empty id, as after ClearForm, parses to 0 and means add.
                int.TryParse(id.Value, out personId);

                var saved = this.SavePerson(personId);
                PeopleList.DataBind();
                // A refused save keeps what was typed, beside the error.
                if (saved) ClearForm();
            }
        }

        private bool SavePerson(int personId)
        {
            // For an id of 0 or below the lookup normally finds nothing, so a new people object is
            // made.
            var person = this.GetPerson(personId) ?? new people();

            // Fields are HTML-encoded before storage; FillPersonForEdit decodes them for editing.
            person.fname = HttpUtility.HtmlEncode(fname.Text);
            person.lname = HttpUtility.HtmlEncode(lname.Text);
            person.phonenumber = HttpUtility.HtmlEncode(phonenumber.Text);

            try
            {
                // Negative ids count as add here as well as 0.
                if (personId <= 0) this.lbbContext.AddTopeople(person);
                else this.lbbContext.UpdateObject(person);

                this.lbbContext.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // The message is encoded because the label shows its text as markup.
                error.Text = HttpUtility.HtmlEncode("The person could not be saved: " + ex.Message);
                return false;
            }
        }

        private void ClearForm()
        {
            // Clearing id returns the form to add mode for the next Save.
            id.Value = string.Empty;
            fname.Text = string.Empty;
            lname.Text = string.Empty;
            phonenumber.Text = string.Empty;
        }
        #endregion
    }
}
