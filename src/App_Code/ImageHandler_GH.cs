/*
 * Returns a staff member's photo. The QSstaff_id query value selects StaffPhoto rows by
 * staff_code, and the photo bytes of the first row are written to the response. Every exception in
 * the method, including a missing query value or a failed connection, is caught and discarded, so
 * such requests end with an empty response.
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

public class ghStaffFoto : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }

    public void ProcessRequest(HttpContext context)
    {
        try
        {

            MemoryStream stream = new MemoryStream();
            using (SqlConnection conn = new SqlConnection(GetConnectionString()))
            {
                SqlCommand cmd = new SqlCommand();
                string staff_code = context.Request.QueryString["QSstaff_id"].ToString();


                cmd.CommandText = "select photo from StaffPhoto where staff_code=@staff_code";
                cmd.Parameters.AddWithValue("@staff_code", staff_code);
                cmd.Connection = conn;
                conn.Open();
                SqlDataReader myreader = cmd.ExecuteReader();

                // A NULL photo makes the byte[] cast throw InvalidCastException, which ends in the
                // outer catch with nothing written.
                if (myreader.Read())
                {
                    byte[] imgbyte = (byte[])myreader["photo"];
                    myreader.Close();
                    conn.Close();
                    stream.Write(imgbyte, 0, imgbyte.Length);
                    context.Response.Buffer = true;

                    context.Response.BinaryWrite(imgbyte);

                    stream.Dispose();
                }
            }
        }
        catch (Exception ex)
        {

        }

    }

    /// <summary>
    /// Returning false makes ASP.NET create a new handler instance for each request instead of
    /// pooling one.
    /// </summary>
    public bool IsReusable
    {
        get
        {
            return false;
        }
    }
}
