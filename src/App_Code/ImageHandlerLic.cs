/*
 * Streams the back of a staff member's licence image. The Staff_code query value picks a
 * StaffPhoto row, and its LicBack bytes are written straight to the response. Only the first row
 * read is used, and no matching row or a NULL LicBack sends nothing. A request without Staff_code
 * throws NullReferenceException when ToString is called on the missing value.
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

public class LicenceBack : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }

    public void ProcessRequest(HttpContext context)
    {

        MemoryStream stream = new MemoryStream();
        using (SqlConnection conn = new SqlConnection(GetConnectionString()))
        {
            SqlCommand cmd = new SqlCommand();
            string staff_code = context.Request.QueryString["Staff_code"].ToString();


            cmd.CommandText = "select LicBack from StaffPhoto  where Staff_code =@Staff_code";
            cmd.Parameters.AddWithValue("@Staff_code", staff_code);
            cmd.Connection = conn;
            conn.Open();
            SqlDataReader myreader = cmd.ExecuteReader();
            // Read runs before HasRows is checked, so when HasRows is true the first row is
            // already current for the column reads below.
            myreader.Read();
            if (myreader.HasRows == true)
            {
                try
                {
                    // The reader returns SQL NULL as DBNull.Value rather than null.
                    if (myreader["LicBack"] != DBNull.Value && myreader["LicBack"] != null)
                    {
                        byte[] imgbyte = (byte[])myreader["LicBack"];
                        myreader.Close();
                        conn.Close();
                        stream.Write(imgbyte, 0, imgbyte.Length);
                        context.Response.Buffer = true;

                        context.Response.BinaryWrite(imgbyte);

                        stream.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;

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
