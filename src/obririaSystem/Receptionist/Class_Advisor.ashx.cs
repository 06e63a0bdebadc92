/*
 * Writes a staff signature image to the response. The id query value is used as a staff_code to
 * read the staffsign column from staffphoto, and the bytes of the first matching row are sent
 * unchanged. An empty id skips the database entirely, and a NULL signature or no matching row
 * leaves the response empty.
 */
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
            string staff_code = "";
            staff_code = context.Request.QueryString["id"].ToString();
           
            MemoryStream stream = new MemoryStream();

            if (staff_code != "")
            {
                using (SqlConnection conn = new SqlConnection(GetConnectionString()))
                {
                    SqlCommand cmd = new SqlCommand();

                    cmd.CommandText = "select staffsign from staffphoto where staff_code=@staff_code";
                    cmd.Parameters.AddWithValue("@staff_code", staff_code);
                    cmd.Connection = conn;
                    conn.Open();
                    SqlDataReader myreader = cmd.ExecuteReader();

                    if (myreader.Read())
                    {
                        // DBNull.ToString() returns an empty string, so this test filters out NULL
                        // signatures. A byte array's ToString gives its type name, so any stored
                        // array, even a zero-length one, passes.
                        if (myreader["staffsign"].ToString() != string.Empty)
                        {

                            Byte[] imgbyte = (Byte[])myreader["staffsign"];
                            myreader.Close();
                            conn.Close();
                            stream.Write(imgbyte, 0, imgbyte.Length);
                            // Buffering holds the bytes until the request finishes rather than
                            // sending them as they are written.
                            context.Response.Buffer = true;

                            context.Response.BinaryWrite(imgbyte);

                            stream.Dispose();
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
