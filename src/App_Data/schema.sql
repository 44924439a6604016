-- Tables of the complaints report site: plain T-SQL that SQL Server and the SQLite stand-in both run.
CREATE TABLE AdminSignin (rowid int PRIMARY KEY, Username nvarchar(100), Password nvarchar(100), user_id int);
CREATE TABLE EmployeeMaster (EID int PRIMARY KEY, EName nvarchar(100), EUname nvarchar(100), Type nvarchar(10), user_id int);
CREATE TABLE complaintform (companynm nvarchar(200), user_id int);
CREATE TABLE failurelist (failure nvarchar(200), user_id int);
CREATE TABLE ProductMaster (PID int PRIMARY KEY, Product_Name nvarchar(200), [Model Name] nvarchar(200), user_id int);
CREATE TABLE fillcompalintreport (
    fillid int PRIMARY KEY, EID int, user_id int, visittype nvarchar(50),
    complaintnm nvarchar(200), customernm nvarchar(200), custname nvarchar(200),
    registerdate datetime, attenddate datetime, pname nvarchar(200), modelnm nvarchar(200),
    warranty nvarchar(100), siteproblem nvarchar(500), collectletter nvarchar(100), area nvarchar(200),
    charges nvarchar(100), quantity nvarchar(100), state nvarchar(100), solution nvarchar(500),
    sitecondition nvarchar(500), days nvarchar(50), address nvarchar(500), uploadpath nvarchar(500),
    invoice nvarchar(100), Nextdate nvarchar(50), department nvarchar(200), designation nvarchar(200),
    industrytype nvarchar(200), vendorcode nvarchar(100), timein nvarchar(50), timeout nvarchar(50),
    remark nvarchar(500), invoicerowid int);
CREATE TABLE Add_Multiple_notificaions_fillreport (Rowid int, EID int, user_id int, sendflag int);
CREATE TABLE Add_Multiple_notificaions_amcreport (Rowid int, EID int, user_id int, sendflag int);
CREATE TABLE Add_Multiple_notificaions_Commissionreport (Rowid int, EID int, user_id int, sendflag int);
CREATE TABLE Add_Multiple_notificaions_Freeservicereport (Rowid int, EID int, user_id int, sendflag int);
CREATE TABLE Multiple_machines (ID int PRIMARY KEY, comid int, userid int, SrNo nvarchar(50), MachineName nvarchar(200),
    MachFault nvarchar(500), ElectFaulr nvarchar(500), Working nvarchar(100), MChrs nvarchar(50));
