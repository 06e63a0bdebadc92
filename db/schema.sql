-- The tables and columns that the handlers read.
CREATE TABLE collinfo (college_code varchar(20), photo image, logo1 image, logo2 image, banner image, coe_signature image);
CREATE TABLE StaffPhoto (staff_code varchar(20), appl_id varchar(20), photo image, StaffSign image, LicFront image, LicBack image);
CREATE TABLE stdphoto (app_no varchar(20), photo image, f_photo image, g_photo image);
CREATE TABLE registration (app_no varchar(20), roll_no varchar(20));
CREATE TABLE BookPhoto (acc_no varchar(20), photo image);
CREATE TABLE Vehicle_Insurance (Veh_ID varchar(20), v_Front image, v_Back image, v_left image, v_other1 image, v_other3 image, v_other4 image);
CREATE TABLE Temp_Table (Staff_Code varchar(20), type varchar(10), File_Name image);
