/*
 * Returns the StaffSign binary value from staffphoto for the "Staff_Code" query parameter as the
 * raw response body. The reader and connection are closed after the check, whether or not an image
 * was sent.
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

public class Staff_Sign : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }
    public void ProcessRequest(HttpContext context)
    {
        // QueryString returns null for a missing key, and no ToString is called on it, so a
        // missing parameter does not throw here.
        String staff_code = context.Request.QueryString["Staff_Code"];
        MemoryStream stream = new MemoryStream();
        using (SqlConnection cnx = new SqlConnection(GetConnectionString()))
        {
            SqlCommand com = new SqlCommand();
            com.CommandText = "select StaffSign from staffphoto where staff_code=@staff_code";
            // Null is replaced by an empty string, so a request without Staff_Code looks up rows
            // whose staff_code is an empty string.
            com.Parameters.AddWithValue("@staff_code", staff_code ?? string.Empty);
            com.Connection = cnx;
            cnx.Open();
            SqlDataReader myreader = com.ExecuteReader();
            myreader.Read();
            // HasRows reports whether any row matched. The DBNull test keeps a NULL StaffSign from
            // reaching the byte[] cast, which would throw.
            if (myreader.HasRows && myreader["StaffSign"] != DBNull.Value)
            {
                byte[] imgbyte = (byte[])myreader["StaffSign"];
                stream.Write(imgbyte, 0, imgbyte.Length);
                context.Response.Buffer = true;
                context.Response.BinaryWrite(imgbyte);
                stream.Dispose();
            }
            myreader.Close();
            cnx.Close();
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
