/*
 * Serves a file from the ~/college folder named by the "filename" query parameter, sent as
 * image/jpg.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;

public class StudentApplicationHandler : IHttpHandler
{
    public void ProcessRequest(HttpContext context)
    {
        context.Response.ContentType = "image/jpg";
        String filename = context.Request.QueryString["filename"].ToString();
        // GetFileName keeps only the last path segment, so "x/../y/a.jpg" resolves to
        // ~/college/a.jpg.
        context.Response.WriteFile("~/college/" + System.IO.Path.GetFileName(filename));
    }

    public bool IsReusable
    {
        get
        {
            return false;
        }
    }

}
