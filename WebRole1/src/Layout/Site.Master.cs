/*
 * Master page code-behind whose load handler does nothing.
 */
using System;
using System.Web.UI;

namespace WebRole1.Layout
{
    public partial class Site : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
