/*
 * Returns the photo binary value from staffphoto as the raw response body. It is looked up by the
 * "Staff_Code" query parameter or, when that is absent, by "appl_id". The reader and connection
 * are closed after the check in both the found and the not-found case.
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

public class staffphoto : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }
    public void ProcessRequest(HttpContext context)
    {
        String staff_code = context.Request.QueryString["Staff_Code"];
        String appl_no = context.Request.QueryString["appl_id"];
        MemoryStream stream = new MemoryStream();
        using (SqlConnection cnx = new SqlConnection(GetConnectionString()))
        {
            SqlCommand com = new SqlCommand();
            // Staff_Code wins when both parameters are present. An empty Staff_Code is not null,
            // so it still takes this branch and looks up an empty staff code.
            if (staff_code != null)
            {
                com.CommandText = "select photo from staffphoto where Staff_code=@Staff_code";
                com.Parameters.AddWithValue("@Staff_code", staff_code);
            }
            else
            {
                com.CommandText = "select photo from staffphoto where appl_id=@appl_id";
                // With neither parameter given, appl_id is bound as an empty string rather than
                // null.
                com.Parameters.AddWithValue("@appl_id", appl_no ?? string.Empty);
            }
            com.Connection = cnx;
            cnx.Open();
            SqlDataReader myreader = com.ExecuteReader();
            myreader.Read();
            // The DBNull test keeps a NULL photo away from the byte[] cast, and only the first
            // matching row is sent.
            if (myreader.HasRows && myreader["photo"] != DBNull.Value)
            {
                byte[] imgbyte = (byte[])myreader["photo"];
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
