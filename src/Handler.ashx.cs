/*
 * Returns the photo binary value of one collinfo row whose photo is not NULL as the raw response
 * body.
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
using System.Data.OleDb;
using System.IO;
using System.Drawing.Imaging;

public class Handler : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }
    public void ProcessRequest(HttpContext context)
    {
        // Everything runs inside this try. Its empty catch absorbs any exception, such as a
        // missing "con" setting or a failed connection, and leaves the response body empty.
        try
        {
            MemoryStream stream = new MemoryStream();
            using (SqlConnection cnx = new SqlConnection(GetConnectionString()))
            {
                SqlCommand com = new SqlCommand();
                // The NOT NULL filter means the single value returned is never DBNull, so the
                // byte[] cast below has no DBNull test before it.
                com.CommandText = "select  top 1 photo from collinfo where photo is not null";
                com.Connection = cnx;
                cnx.Open();
                SqlDataReader myreader = com.ExecuteReader();
                myreader.Read();
                // HasRows is false when no collinfo row has a photo. In that case nothing is
                // written.
                if (myreader.HasRows)
                {
                    byte[] imgbyte = (byte[])myreader["photo"];
                    myreader.Close();
                    cnx.Close();
                    stream.Write(imgbyte, 0, imgbyte.Length);
                    context.Response.Buffer = true;
                    context.Response.BinaryWrite(imgbyte);
                    stream.Dispose();
                }
            }
        }
        catch
        {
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
