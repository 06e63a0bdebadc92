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

        MemoryStream m = new MemoryStream();
        using (SqlConnection conn = new SqlConnection(GetConnectionString()))
        {
            SqlCommand cmd = new SqlCommand();
            string TempAcc = context.Request.QueryString["Staff_code"].ToString();


            cmd.CommandText = "select LicBack from StaffPhoto  where Staff_code =@Staff_code";
            cmd.Parameters.AddWithValue("@Staff_code", TempAcc);
            cmd.Connection = conn;
            conn.Open();
            SqlDataReader pc = cmd.ExecuteReader();
            pc.Read();
            if (pc.HasRows == true)
            {
                try
                {
                    if (pc["LicBack"] != DBNull.Value && pc["LicBack"] != null)
                    {
                        byte[] pp = (byte[])pc["LicBack"];
                        pc.Close();
                        conn.Close();
                        m.Write(pp, 0, pp.Length);
                        context.Response.Buffer = true;

                        context.Response.BinaryWrite(pp);

                        m.Dispose();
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
