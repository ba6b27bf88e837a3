// Stand-in for CKFinder's ASP.NET FileBrowser (CKFinder.dll), a commercial file browser that no registry serves.
// It only does what the project calls: keeps the browser's base path and attaches its browse address to the
// editor control as an attribute; no file browser is served.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CKFinder
{
    public class FileBrowser
    {
        public string BasePath { get; set; }

        public void SetupCKEditor(Control editor)
        {
            WebControl control = editor as WebControl;
            if (control != null)
            {
                control.Attributes["data-filebrowser"] = (BasePath ?? string.Empty) + "ckfinder.html";
            }
        }
    }
}
