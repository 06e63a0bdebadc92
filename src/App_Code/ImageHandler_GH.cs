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

            MemoryStream m = new MemoryStream();
            using (SqlConnection conn = new SqlConnection(GetConnectionString()))
            {
                SqlCommand cmd = new SqlCommand();
                string TempAcc = context.Request.QueryString["QSstaff_id"].ToString();


                cmd.CommandText = "select photo from StaffPhoto where staff_code=@staff_code";
                cmd.Parameters.AddWithValue("@staff_code", TempAcc);
                cmd.Connection = conn;
                conn.Open();
                SqlDataReader pc = cmd.ExecuteReader();

                if (pc.Read())
                {
                    byte[] pp = (byte[])pc["photo"];
                    pc.Close();
                    conn.Close();
                    m.Write(pp, 0, pp.Length);
                    context.Response.Buffer = true;

                    context.Response.BinaryWrite(pp);

                    m.Dispose();
                }
            }
        }
        catch (Exception ex)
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
