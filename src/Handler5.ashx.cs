/*
 * Returns the logo2 binary value of the first collinfo row as the raw response body. The body
 * stays empty when there is no row or the value is NULL.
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

public class Handler5 : IHttpHandler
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
            // There is no WHERE clause, so when collinfo has several rows, the one the server
            // returns first is used.
            com.CommandText = "select logo2 from collinfo";
            com.Connection = cnx;
            cnx.Open();
            SqlDataReader myreader = com.ExecuteReader();
            // The DBNull test stops a NULL logo2 from reaching the byte[] cast, which would throw.
            if (myreader.Read() && myreader["logo2"] != DBNull.Value)
            {
                byte[] imgbyte = (byte[])myreader["logo2"];
                myreader.Close();
                cnx.Close();
                stream.Write(imgbyte, 0, imgbyte.Length);
                context.Response.Buffer = true;
                context.Response.BinaryWrite(imgbyte);
                stream.Dispose();
            }
        }
    }
    /// <summary>
    /// False means ASP.NET builds a fresh handler for every request.
    /// </summary>
    public bool IsReusable
    {
        get
        {
            return false;
        }
    }
}
