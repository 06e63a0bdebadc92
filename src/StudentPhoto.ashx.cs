/*
 * Looks up a student photo by roll number and saves it as ~/college/Student_Photo.jpeg. It then
 * returns the original bytes as the raw response body.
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
using System.Drawing;
using System.Drawing.Imaging;

public class StudentPhoto : IHttpHandler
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
            // A missing "rollno" parameter makes ToString throw NullReferenceException. Nothing in
            // this handler catches it.
            String rollno = context.Request.QueryString["rollno"].ToString();
            // The roll_no is first mapped to app_no through registration. IN allows several app_no
            // values for one roll_no, and only the first row read is used.
            com.CommandText = "select photo from stdphoto where app_no in(select app_no from registration where roll_no=@roll_no)";
            com.Parameters.AddWithValue("@roll_no", rollno);
            com.Connection = cnx;
            cnx.Open();
            SqlDataReader myreader = com.ExecuteReader();
            if (myreader.Read() && myreader["photo"] != DBNull.Value)
            {
                byte[] imgbyte = (byte[])myreader["photo"];
                myreader.Close();
                cnx.Close();
                stream.Write(imgbyte, 0, imgbyte.Length);
                if (imgbyte.Length > 0) //If there is an image in the database
                {
                    // Bytes GDI+ cannot decode throw here. Since there is no try, the exception
                    // reaches ASP.NET before any image bytes are written.
                    System.Drawing.Image img = System.Drawing.Image.FromStream(stream, false, false); //Converting the byte[] into an image
                    // The full-size image is re-encoded as JPEG and overwrites the same file on
                    // each request.
                    img.Save(HttpContext.Current.Server.MapPath("~/college/Student_Photo.jpeg"), ImageFormat.Jpeg);
                }
                context.Response.Buffer = true;
                context.Response.BinaryWrite(imgbyte);
                stream.Dispose();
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
