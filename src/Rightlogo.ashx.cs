/*
 * Fetches the logo2 binary value for the college_code in the "id" query parameter and saves a 400
 * by 400 JPEG thumbnail of it to ~/college/Right_Logo.jpeg. It then returns the original bytes as
 * the raw response body. Everything sits in a try whose empty catch hides any failure.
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
using System.Drawing;
using System.Drawing.Imaging;

public class Rightlogo : IHttpHandler
{
    public string GetConnectionString()
    {
        return System.Configuration.ConfigurationManager.AppSettings["con"].ToString();
    }
    public void ProcessRequest(HttpContext context)
    {
        try
        {
            String college_code = "";
            college_code = context.Request.QueryString["id"].ToString();
            MemoryStream stream = new MemoryStream();
            using (SqlConnection cnx = new SqlConnection(GetConnectionString()))
            {
                SqlCommand com = new SqlCommand();
                com.CommandText = "select logo2 from collinfo  where college_code=@college_code";
                com.Parameters.AddWithValue("@college_code", college_code);
                com.Connection = cnx;
                cnx.Open();
                SqlDataReader myreader = com.ExecuteReader();
                if (myreader.Read())
                {
                    // A NULL logo2 fails this byte[] cast. The empty catch takes the exception,
                    // and the response body stays empty.
                    byte[] imgbyte = (byte[])myreader["logo2"];
                    myreader.Close();
                    cnx.Close();
                    stream.Write(imgbyte, 0, imgbyte.Length);
                    if (imgbyte.Length > 0) //If there is an image in the database
                    {
                        // The false arguments skip embedded color management and image data
                        // validation. Data GDI+ cannot decode still throws here, before the
                        // response is written.
                        System.Drawing.Image img = System.Drawing.Image.FromStream(stream, false, false); //Converting the byte[] into an image
                        // Width and height are forced to 400 each, so a 600 by 300 logo is
                        // squeezed into a 400 by 400 square rather than scaled proportionally.
                        System.Drawing.Image img2 = img.GetThumbnailImage(400, 400, null, new IntPtr());
                        // The same file is overwritten on every request. The client receives the
                        // stored bytes, not this thumbnail.
                        img2.Save(HttpContext.Current.Server.MapPath("~/college/Right_Logo.jpeg"), ImageFormat.Jpeg);
                    }
                    context.Response.Buffer = true;
                    context.Response.BinaryWrite(imgbyte);
                    stream.Dispose();
                }
            }
        }
        catch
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
