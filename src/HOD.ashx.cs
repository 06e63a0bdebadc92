/*
 * Returns the staffsign binary value for the staff_code in the "id" query parameter as the raw
 * response body. An empty id, no matching row or a NULL value each leave the body empty.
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

public class HOD : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }
    public void ProcessRequest(HttpContext context)
    {
        String staff_code = "";
        // A request without "id" makes ToString throw NullReferenceException here, before the
        // empty-string check below is reached.
        staff_code = context.Request.QueryString["id"].ToString();
        MemoryStream stream = new MemoryStream();
        if (staff_code != "")
        {
            using (SqlConnection cnx = new SqlConnection(GetConnectionString()))
            {
                SqlCommand com = new SqlCommand();
                com.CommandText = "select staffsign from staffphoto where staff_code=@staff_code";
                // The staff code is bound as a parameter rather than spliced into the SQL text.
                com.Parameters.AddWithValue("@staff_code", staff_code);
                com.Connection = cnx;
                cnx.Open();
                SqlDataReader myreader = com.ExecuteReader();
                // DBNull.ToString() is empty, so a NULL staffsign is skipped. A byte array's
                // ToString is "System.Byte[]", which passes. Only the first matching row is used.
                if (myreader.Read() && myreader["staffsign"].ToString() != string.Empty)
                {
                    byte[] imgbyte = (byte[])myreader["staffsign"];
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
