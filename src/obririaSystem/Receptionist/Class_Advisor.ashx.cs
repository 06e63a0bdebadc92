using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Configuration;
using System.Data.SqlClient;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;


    public class Class_Advisor : IHttpHandler
    {
        public string GetConnectionString()
        {
            return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
        }

        public void ProcessRequest(HttpContext context)
        {
            string temp = "";
            temp = context.Request.QueryString["id"].ToString();
           
            MemoryStream m = new MemoryStream();

            if (temp.ToString() != "")
            {
                using (SqlConnection conn = new SqlConnection(GetConnectionString()))
                {
                    SqlCommand cmd = new SqlCommand();

                    cmd.CommandText = "select staffsign from staffphoto where staff_code=@staff_code";
                    cmd.Parameters.AddWithValue("@staff_code", temp.ToString());
                    cmd.Connection = conn;
                    conn.Open();
                    SqlDataReader pc = cmd.ExecuteReader();

                    if (pc.Read())
                    {
                        if (pc["staffsign"].ToString() != string.Empty)
                        {

                            Byte[] pp = (Byte[])pc["staffsign"];
                            pc.Close();
                            conn.Close();
                            m.Write(pp, 0, pp.Length);
                            context.Response.Buffer = true;

                            context.Response.BinaryWrite(pp);

                            m.Dispose();
                        }
         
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
