/*
 * Returns the File_Name value of the Temp_Table row with type 'Front' for the "Staff_code" query
 * parameter as the raw response body.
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

public class ViewLicence : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }
    public void ProcessRequest(HttpContext context)
    {
        MemoryStream stream = new MemoryStream();
        using (SqlConnection cnx = new SqlConnection(GetConnectionString()))
        {
            SqlCommand com = new SqlCommand();
            // A missing "Staff_code" parameter throws NullReferenceException at ToString, and
            // nothing here catches it.
            String staff_code = context.Request.QueryString["Staff_code"].ToString();
            // Only rows with type 'Front' are considered. If a staff code has several such rows,
            // the first one read is used.
            com.CommandText = "select File_Name from Temp_Table where Staff_Code =@Staff_Code and type='Front'";
            com.Parameters.AddWithValue("@Staff_Code", staff_code);
            com.Connection = cnx;
            cnx.Open();
            SqlDataReader myreader = com.ExecuteReader();
            myreader.Read();
            if (myreader.HasRows)
            {
                // The value is cast to byte[], so File_Name must hold binary data. A NULL value is
                // skipped by the DBNull test, which leaves the body empty.
                if (myreader["File_Name"] != DBNull.Value && myreader["File_Name"] != null)
                {
                    byte[] imgbyte = (byte[])myreader["File_Name"];
                    myreader.Close();
                    cnx.Close();
                    stream.Write(imgbyte, 0, imgbyte.Length);
                    context.Response.Buffer = true;
                    context.Response.BinaryWrite(imgbyte);
                    stream.Dispose();
                }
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
