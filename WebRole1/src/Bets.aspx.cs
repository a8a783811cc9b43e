/*
 * Lists, edits, adds and deletes bets for one person picked from a drop-down, through a
 * data-service context built afresh on every request in Page_Load. Grid row commands read the bet
 * id from each row's hidden "id" field and cancel the grid's own handling. They then do the work
 * through GetBet, DeleteBet and FillBetForEdit. The hidden _id field carries the edited bet id
 * across postbacks: empty or 0 means Save adds, otherwise it updates. Page_PreRender runs after
 * these handlers, so the grid it binds reflects the selected person and any change just made.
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
    public partial class Bets : Page
    {
        #region [ Class Members ]
        /// <summary>
        /// Made in Page_Load; the handlers below all run later in the page cycle and rely on it
        /// being set.
        /// </summary>
        private LittleBlackBookEntities lbbContext = null;
        /// <summary>
        /// Read from the DataServiceUrl app setting when the page object is created; a missing
        /// setting makes the Uri constructor throw.
        /// </summary>
        private Uri svrUrl = new Uri(System.Configuration.ConfigurationManager.AppSettings["DataServiceUrl"]);
        #endregion

        #region [ Event Handlers ]
        protected void Page_Load(object sender, EventArgs e)
        {
            lbbContext = new LittleBlackBookEntities(svrUrl);
            
            // Filled only on the first request, so people added elsewhere show up only on a fresh
            // visit to the page.
            if (!this.Page.IsPostBack)
            {
                foreach (people p in lbbContext.people)
                {
                    // Names are stored HTML-encoded, and the list encodes its items' text itself.
                    _person.Items.Add(new ListItem(HttpUtility.HtmlDecode(p.lname + ", " + p.fname), p.ID.ToString()));
                }
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            var personId = 0;
            // A missing or unparsable selection leaves personId at 0, so the grid is filtered by
            // person_id 0.
            int.TryParse(_person.SelectedValue, out personId);

            try
            {
                // The filter goes to the data service, and the request is made when DataBind
                // enumerates it, which is why the try covers both lines.
                BetList.DataSource = lbbContext.bets.Where(b => b.person_id == personId);
                BetList.DataBind();
            }
            catch (Exception ex)
            {
                _error.Text = HttpUtility.HtmlEncode("The bets could not be listed: " + ex.Message);
            }
        }

        
        protected void BetList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            var grdView = sender as GridView;
            if (grdView != null)
            {
                // Takes the bet id from the row's hidden field named id; an empty or unparsable
                // value gives 0.
                var id = grdView.Rows[e.RowIndex].FindControl("id") as HiddenField;
                if (id != null)
                {
                    var betId = 0;
                    int.TryParse(id.Value, out betId);

                    this.DeleteBet(betId);
                }
            }

            // this cancels the normal action of the buildin GridView datasource commander
            e.Cancel = true;
        }

        protected void BetList_SelectedIndexChanging(object sender, GridViewSelectEventArgs e)
        {
            var grdView = sender as GridView;
            if (grdView != null)
            {
                var id = grdView.Rows[e.NewSelectedIndex].FindControl("id") as HiddenField;

                if (id != null)
                {
                    var betId = 0;
                    int.TryParse(id.Value, out betId);

                    this.FillBetForEdit(betId);
                }
            }

            // this cancels the normal action of the buildin GridView datasource commander
            e.Cancel = true;
        }

        private void DeleteBet(int betId)
        {
            try
            {
                // GetBet gives null when nothing matches or the lookup fails; any error from
                // deleting or saving is shown in _error.
                var bet = this.GetBet(betId);

                this.lbbContext.DeleteObject(bet);
                this.lbbContext.SaveChanges();
            }
            catch (Exception ex)
            {
                _error.Text = HttpUtility.HtmlEncode("The bet could not be deleted: " + ex.Message);
            }
        }

        /// <summary>
        /// GetBet gives null for a bet that is gone, and then the form is left as it is.
        /// </summary>
        private void FillBetForEdit(int betId)
        {
            var bet = this.GetBet(betId);
            if (bet == null) return;

            // Keeping the id in the hidden field makes the next Save update this bet rather than
            // add one.
            _id.Value = bet.id.ToString();
            // Selecting the bet's person also makes Page_PreRender list that person's bets.
            _person.SelectedValue = bet.person_id.ToString();
            // The event text is stored HTML-encoded; the edit box takes it as typed.
            _event.Text = HttpUtility.HtmlDecode(bet.@event);
            _value.Text = bet.value.ToString();

        }

        private bets GetBet(int betId)
        {
            try
            {
                // Gives null both when no bet has this id and when the query throws, so callers
                // cannot tell the two apart.
                return this.lbbContext.bets.Where(b => b.id == betId).FirstOrDefault();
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
            // IsValid reflects the required-field validators for person, event and value.
            if (this.Page.IsValid)
            {
                var betId = 0;
                // An empty _id, as after ClearForm or on a first save, parses to 0 and so adds a
                // new bet.
                int.TryParse(_id.Value, out betId);

                var personId = 0;
                int.TryParse(_person.SelectedValue, out personId);

                var betvalue = 0.0;
                // An amount that does not parse becomes 0.0 rather than stopping the save.
                double.TryParse(_value.Text, out betvalue);

                var saved = this.SaveBet(betId, personId, betvalue);
                BetList.DataBind();
                // A refused save keeps what was typed, beside the error.
                if (saved) ClearForm();
            }
        }

        private bool SaveBet(int betId, int personId, double value)
        {
            // For betId 0 the lookup normally finds nothing, so a new bets object is made.
            var bet = this.GetBet(betId) ?? new bets();

            bet.person_id = personId;
            bet.value = value;
            // The text is encoded before storage, matching the decode in FillBetForEdit.
            bet.@event = HttpUtility.HtmlEncode(_event.Text);

            try
            {
                // Only 0 means add. A nonzero id with no matching bet gives a new, untracked
                // object, and UpdateObject throws, which the catch then shows.
                if (betId == 0) this.lbbContext.AddTobets(bet);
                else this.lbbContext.UpdateObject(bet);

                // One SaveChanges call sends the pending add or update to the service.
                this.lbbContext.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                _error.Text = HttpUtility.HtmlEncode("The bet could not be saved: " + ex.Message);
                return false;
            }
        }

        private void ClearForm()
        {
            // Clearing _id returns the form to add mode for the next Save.
            _id.Value = string.Empty;
            _person.ClearSelection();
            _event.Text = string.Empty;
            _value.Text = string.Empty;
        }
        #endregion
    }
}
