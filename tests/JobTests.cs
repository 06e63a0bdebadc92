/*
 * Tests the site's image handlers end to end: each test writes rows with Site.Store, requests a
 * handler URL with Site.Body and compares the body byte for byte with what was stored. All tests
 * share one Site, and so one database, through the "site" collection, so rows stay between tests.
 * Each test therefore uses its own keys, and StoreColleges empties collinfo before filling it.
 */
using System.Text;
using Xunit;

[Collection("site")]
public class JobTests(Site site)
{
    // a real image, for the handlers that decode what they read
    static readonly byte[] Png = File.ReadAllBytes(Path.Combine(Site.Root, "src", "images", "dummyimg.png"));

    /// <summary>
    /// ASCII labels make each expected body name the row and column it came from, such as "father
    /// A2".
    /// </summary>
    static byte[] Bytes(string text) => Encoding.ASCII.GetBytes(text);

    /// <summary>
    /// Rebuilds collinfo with two rows whose columns, going by the labels, are code, photo, logo1,
    /// logo2, banner and coe signature. The real PNG sits in C1's logo1 and C2's logo2, the slots
    /// Leftlogo and Rightlogo read, and C1's photo and banner are null.
    /// </summary>
    void StoreColleges(object firstCoeSignature)
    {
        site.Store("delete from collinfo");
        site.Store("insert into collinfo values (@p0, @p1, @p2, @p3, @p4, @p5)", "C1", null, Png, Bytes("logo2 C1"), null, firstCoeSignature);
        site.Store("insert into collinfo values (@p0, @p1, @p2, @p3, @p4, @p5)", "C2", Bytes("photo C2"), Bytes("logo1 C2"), Png, Bytes("banner C2"), Bytes("coe C2"));
    }

    [Fact]
    public async Task CollegeImages()
    {
        StoreColleges(Bytes("coe C1"));
        // Handler.ashx and Handler6.ashx take no id, yet they are expected to give C2's photo and
        // banner, the only non-null ones, while Handler5 and CoeHandler give C1's values.
        Assert.Equal(Bytes("photo C2"), await site.Body("Handler.ashx"));
        Assert.Equal(Bytes("banner C2"), await site.Body("Handler6.ashx"));
        Assert.Equal(Png, await site.Body("Handler2.ashx"));
        Assert.Equal(Bytes("logo2 C1"), await site.Body("Handler5.ashx"));
        Assert.Equal(Bytes("coe C1"), await site.Body("CoeHandler.ashx"));
        Assert.Equal(Png, await site.Body("Leftlogo.ashx?id=C1"));
        Assert.Equal(Png, await site.Body("Rightlogo.ashx?id=C2"));
    }

    [Fact]
    public async Task StudentAndParentPhotos()
    {
        site.Store("insert into stdphoto values (@p0, @p1, @p2, @p3)", "A1", Bytes("photo A1"), Bytes("father A1"), Bytes("guardian A1"));
        site.Store("insert into stdphoto values (@p0, @p1, @p2, @p3)", "A2", Png, Bytes("father A2"), Bytes("guardian A2"));
        // registration maps roll number R2 to application A2, so StudentPhoto.ashx?rollno=R2 must
        // return A2's photo, the PNG, unchanged; the JPEG copy it saves is checked in the last
        // test.
        site.Store("insert into registration values (@p0, @p1)", "A2", "R2");
        Assert.Equal(Bytes("photo A1"), await site.Body("Handler3.ashx?id=A1"));
        Assert.Equal(Bytes("father A2"), await site.Body("Handler7.ashx?id=A2"));
        Assert.Equal(Bytes("father A1"), await site.Body("Hfatherphoto.ashx?id=A1"));
        Assert.Equal(Bytes("guardian A2"), await site.Body("Handler9.ashx?id=A2"));
        Assert.Equal(Png, await site.Body("StudentPhoto.ashx?rollno=R2"));
    }

    [Fact]
    public async Task StaffPhotosAndSignatures()
    {
        site.Store("insert into StaffPhoto (staff_code, appl_id, photo, StaffSign) values (@p0, @p1, @p2, @p3)", "S1", "P1", Bytes("photo S1"), Bytes("sign S1"));
        site.Store("insert into StaffPhoto (staff_code, appl_id, photo, StaffSign) values (@p0, @p1, @p2, @p3)", "S2", "P2", Bytes("photo S2"), Bytes("sign S2"));
        // Photos are looked up by staff code under two parameter names, Staff_Code and QSstaff_id,
        // while the three signature handlers read StaffSign.
        Assert.Equal(Bytes("photo S2"), await site.Body("staffphoto.ashx?Staff_Code=S2"));
        Assert.Equal(Bytes("photo S2"), await site.Body("ImageHandler_GH.ashx?QSstaff_id=S2"));
        Assert.Equal(Bytes("sign S1"), await site.Body("Staff_Sign.ashx?Staff_Code=S1"));
        Assert.Equal(Bytes("sign S2"), await site.Body("HOD.ashx?id=S2"));
        Assert.Equal(Bytes("sign S1"), await site.Body("obririaSystem/Receptionist/Class_Advisor.ashx?id=S1"));
    }

    [Fact]
    public async Task DrivingLicenceScans()
    {
        site.Store("insert into StaffPhoto (staff_code, LicFront, LicBack) values (@p0, @p1, @p2)", "S3", Bytes("front S3"), Bytes("back S3"));
        site.Store("insert into StaffPhoto (staff_code, LicFront, LicBack) values (@p0, @p1, @p2)", "S4", Bytes("front S4"), Bytes("back S4"));
        // Temp_Table holds one row per side, marked 'Front' or 'Back', with @p0 used for both
        // rows. ViewLicence and ViewLicenceBack read these rows, while licencefront and
        // ImageHandlerLic read StaffPhoto's LicFront and LicBack.
        site.Store("insert into Temp_Table values (@p0, 'Front', @p1), (@p0, 'Back', @p2)", "S3", Bytes("file front S3"), Bytes("file back S3"));
        Assert.Equal(Bytes("front S4"), await site.Body("licencefront.ashx?Staff_code=S4"));
        Assert.Equal(Bytes("back S3"), await site.Body("ImageHandlerLic.ashx?Staff_code=S3"));
        Assert.Equal(Bytes("file front S3"), await site.Body("ViewLicence.ashx?Staff_code=S3"));
        Assert.Equal(Bytes("file back S3"), await site.Body("ViewLicenceBack.ashx?Staff_code=S3"));
    }

    [Fact]
    public async Task VehiclePhotos()
    {
        foreach (var id in new[] { "V1", "V2" })
            site.Store("insert into Vehicle_Insurance values (@p0, @p1, @p2, @p3, @p4, @p5, @p6)", id, Bytes("front " + id), Bytes("back " + id),
                Bytes("left " + id), Bytes("other1 " + id), Bytes("other3 " + id), Bytes("other4 " + id));
        Assert.Equal(Bytes("front V2"), await site.Body("Veh_Front_Photo.ashx?Veh_ID=V2"));
        Assert.Equal(Bytes("back V1"), await site.Body("Veh_Back_Photo.ashx?Veh_ID=V1"));
        Assert.Equal(Bytes("left V2"), await site.Body("Veh_Left_Photo.ashx?id=V2"));
        Assert.Equal(Bytes("other1 V2"), await site.Body("Veh_Other1_Photo.ashx?id=V2"));
        Assert.Equal(Bytes("other3 V1"), await site.Body("Veh_Other3_Photo.ashx?id=V1"));
        Assert.Equal(Bytes("other4 V2"), await site.Body("Veh_Other4_Photo.ashx?id=V2"));
    }

    [Fact]
    public async Task BookPhoto()
    {
        site.Store("insert into BookPhoto values (@p0, @p1), (@p2, @p3)", "K1", Bytes("book K1"), "K2", Bytes("book K2"));
        Assert.Equal(Bytes("book K2"), await site.Body("ImageHandle_Book_image.ashx?acc_no=K2"));
    }

    [Fact]
    public async Task StudentApplicationFile()
    {
        // This handler is expected to serve a file from src/college by name rather than from the
        // database: the PNG copied there as Application.jpeg comes back unchanged, labelled
        // image/jpg.
        File.Copy(Path.Combine(Site.Root, "src", "images", "dummyimg.png"), Path.Combine(Site.Root, "src", "college", "Application.jpeg"), true);
        using var response = await site.Get("StudentApplicationHandler.ashx?filename=Application.jpeg");
        Assert.Equal("image/jpg", response.Content.Headers.ContentType.MediaType);
        Assert.Equal(Png, await response.Content.ReadAsByteArrayAsync());
    }

    [Fact]
    public async Task KeysWithoutRowsAnswerNothing()
    {
        // Body also asserts status 200, so a missing row or an empty id must give an empty 200
        // answer, not an error.
        Assert.Empty(await site.Body("Handler3.ashx?id=none"));
        Assert.Empty(await site.Body("Veh_Front_Photo.ashx?Veh_ID=none"));
        Assert.Empty(await site.Body("ImageHandlerLic.ashx?Staff_code=none"));
        Assert.Empty(await site.Body("HOD.ashx?id="));
        Assert.Empty(await site.Body("obririaSystem/Receptionist/Class_Advisor.ashx?id="));
    }

    [Fact]
    public async Task NullImagesAnswerNothing()
    {
        // StoreColleges(null) leaves C1's coe signature null, and CoeHandler returned C1's
        // signature in CollegeImages, so it must now answer empty even though C2's is set.
        StoreColleges(null);
        site.Store("insert into StaffPhoto (staff_code) values ('S5')");
        site.Store("insert into Temp_Table values ('S5', 'Front', NULL), ('S5', 'Back', NULL)");
        site.Store("insert into stdphoto (app_no) values ('A8')");
        site.Store("insert into registration values ('A8', 'R8')");
        site.Store("insert into BookPhoto values ('K4', NULL)");
        foreach (var url in new[] { "CoeHandler.ashx", "ImageHandlerLic.ashx?Staff_code=S5", "staffphoto.ashx?Staff_Code=S5", "Staff_Sign.ashx?Staff_Code=S5",
            "licencefront.ashx?Staff_code=S5", "ViewLicence.ashx?Staff_code=S5", "ViewLicenceBack.ashx?Staff_code=S5", "Handler3.ashx?id=A8",
            "StudentPhoto.ashx?rollno=R8", "ImageHandle_Book_image.ashx?acc_no=K4" })
            Assert.Empty(await site.Body(url));
    }

    [Fact]
    public async Task EmptyBookPhotoAnswersThePlaceholder()
    {
        // A zero-length photo, unlike K4's NULL in the test above, is expected to give the PNG
        // placeholder.
        site.Store("insert into BookPhoto values ('K3', @p0)", Array.Empty<byte>());
        Assert.Equal(Png, await site.Body("ImageHandle_Book_image.ashx?acc_no=K3"));
    }

    [Fact]
    public async Task StaffPhotoWithoutStaffCodeIsFoundByApplId()
    {
        // The URL names only appl_id, so the row must be found through that column.
        site.Store("insert into StaffPhoto (staff_code, appl_id, photo) values ('S6', 'P6', @p0)", Bytes("photo S6"));
        Assert.Equal(Bytes("photo S6"), await site.Body("staffphoto.ashx?appl_id=P6"));
    }

    [Fact]
    public async Task LogosAndStudentPhotoAreSavedAsJpeg()
    {
        StoreColleges(null);
        site.Store("insert into stdphoto (app_no, photo) values ('A7', @p0)", Png);
        site.Store("insert into registration values ('A7', 'R7')");
        foreach (var (url, name) in new[] { ("Leftlogo.ashx?id=C1", "Left_Logo"), ("Rightlogo.ashx?id=C2", "Right_Logo"), ("StudentPhoto.ashx?rollno=R7", "Student_Photo") })
        {
            var saved = Path.Combine(Site.Root, "src", "college", name + ".jpeg");
            // Deleting first makes sure the file checked was written by this request. FF D8 is the
            // JPEG start-of-image marker, so the stored PNG was re-encoded.
            File.Delete(saved);
            await site.Body(url);
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(saved)[..2]);
        }
    }
}
