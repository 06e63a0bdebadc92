/*
 * Serves a book's stored photo as raw bytes over HTTP. The acc_no query value selects a BookPhoto
 * row, and the photo column of the first row read is written to the response. When the stored
 * array is empty, a placeholder image file is sent instead. No row or a NULL photo leaves the
 * response without a body.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.IO;

public class BookPhoto : IHttpHandler
{
    public string GetConnectionString()
    {
        // Reads the appSettings entry keyed "con"; a missing key yields null, and ToString then
        // throws.
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }

    public void ProcessRequest(HttpContext context)
    {
        MemoryStream stream = new MemoryStream();
        using (SqlConnection conn = new SqlConnection(GetConnectionString()))
        {
            SqlCommand cmd = new SqlCommand();
            string TempAcc = context.Request.QueryString["acc_no"].ToString();

            // With a single parameter, in(...) acts as an equality test on the whole acc_no
            // string.
            cmd.CommandText = "select photo from BookPhoto where acc_no in(@acc_no)";
            cmd.Parameters.AddWithValue("@acc_no", TempAcc);
            cmd.Connection = conn;
            conn.Open();
            SqlDataReader myreader = cmd.ExecuteReader();

            if (myreader.Read() && myreader["photo"] != DBNull.Value)
            {
                byte[] imgbyte = (byte[])myreader["photo"];
                myreader.Close();
                conn.Close();
                stream.Write(imgbyte, 0, imgbyte.Length);
                context.Response.Buffer = true;

                 // A zero-length varbinary passes the DBNull check above, so this branch
                 // substitutes the placeholder file.
                 if (imgbyte.Length > 0)
                {
                    context.Response.BinaryWrite(imgbyte);
                }
                else
                {
                     context.Response.WriteFile("~/images/dummyimg.png");
                }
            
                stream.Dispose();
            }

        }
    }

    public bool IsReusable
    {
        get
        {
            return false;
        }
    }
}
