/*
 * Returns the v_other4 binary value from Vehicle_Insurance for the vehicle in the "id" query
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

public class Veh_Other4_Photo : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }
    public void ProcessRequest(HttpContext context)
    {
        String id = "";
        // The "id" value becomes @Veh_ID below. A request without it throws NullReferenceException
        // at ToString, and nothing catches that.
        id = context.Request.QueryString["id"].ToString();
        MemoryStream stream = new MemoryStream();
        using (SqlConnection cnx = new SqlConnection(GetConnectionString()))
        {
            SqlCommand com = new SqlCommand();
            com.CommandText = "select v_other4 from Vehicle_Insurance where Veh_ID=@Veh_ID";
            com.Parameters.AddWithValue("@Veh_ID", id);
            com.Connection = cnx;
            cnx.Open();
            SqlDataReader myreader = com.ExecuteReader();
            // The reader is positioned on the first matching row. HasRows below is true whenever
            // the query returned at least one row.
            myreader.Read();

            if (myreader.HasRows)
            {
                // Only the cast and write sit in this try. A v_other4 value that cannot be cast to
                // byte[], such as DBNull, throws, the empty catch absorbs it, and no bytes are
                // sent, while failures before this point still propagate.
                try
                {
                    if (myreader["v_other4"] != "" || myreader["v_other4"] != null)
                    {
                        byte[] imgbyte = (byte[])myreader["v_other4"];
                        myreader.Close();
                        cnx.Close();
                        stream.Write(imgbyte, 0, imgbyte.Length);
                        context.Response.Buffer = true;
                        context.Response.BinaryWrite(imgbyte);
                        stream.Dispose();
                    }
                }
                catch
                {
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
