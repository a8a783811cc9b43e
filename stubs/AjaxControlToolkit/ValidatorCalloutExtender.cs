// Stand-in for the AjaxControlToolkit's ValidatorCalloutExtender, which no registry serves here.
// It shows the target validator's error message where the extender stands, after a postback in
// which that validator failed.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public class ValidatorCalloutExtender : Control
    {
        /// <summary>The ID of the validator whose message this callout shows.</summary>
        public string TargetControlID { get; set; }

        private BaseValidator Target
        {
            get { return (BaseValidator)NamingContainer.FindControl(TargetControlID); }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // The message is shown by the server, so the page has to post back for the check.
            Target.EnableClientScript = false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var validator = Target;
            if (validator.IsValid) return;
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "callout");
            writer.RenderBeginTag(HtmlTextWriterTag.Span);
            writer.WriteEncodedText(validator.ErrorMessage);
            writer.RenderEndTag();
        }
    }
}
