using System;
using System.Globalization;

/// <summary>
/// A date in dd/MM/yyyy.
/// </summary>
public partial class UserControls_DateBox : System.Web.UI.UserControl
{
    public string Text
    {
        get { return txtDate.Text; }
    }

    /// <summary>"Y" puts today's date in the box.</summary>
    public string TodayDate
    {
        set { if (value == "Y") txtDate.Text = DateTime.Today.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture); }
    }
}
