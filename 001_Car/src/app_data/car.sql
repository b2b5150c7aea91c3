-- car.sql: schema and seed data of the vehicle booking (001_Car) and HR profile (003_profileprofile) applications; batches are split on GO lines.
CREATE TABLE users_users (
    uid int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) DEFAULT '',
    password nvarchar(100) DEFAULT '',
    displayname nvarchar(50) DEFAULT '',
    email nvarchar(200) DEFAULT '',
    tel nvarchar(50) DEFAULT '',
    mobile nvarchar(50) DEFAULT '',
    department nvarchar(100) DEFAULT '',
    fax nvarchar(50) DEFAULT '',
    office nvarchar(100) DEFAULT '',
    title nvarchar(100) DEFAULT '',
    staffcode nvarchar(50) DEFAULT '',
    avtor nvarchar(500) DEFAULT '',
    sex nvarchar(10) DEFAULT '',
    intro nvarchar(2000) DEFAULT '',
    pinyin nvarchar(50) DEFAULT '',
    issec int DEFAULT 0,
    ismgr int DEFAULT 0,
    isstaff int DEFAULT 1
)
GO
CREATE TABLE users_usersinroles (
    id int IDENTITY(1,1) PRIMARY KEY,
    uid int,
    rolename nvarchar(50)
)
GO
CREATE TABLE users_roles (
    id int IDENTITY(1,1) PRIMARY KEY,
    rolename nvarchar(50)
)
GO
CREATE TABLE users_dept (
    id int IDENTITY(1,1) PRIMARY KEY,
    catname nvarchar(100) DEFAULT '',
    parentid int DEFAULT 0
)
GO
CREATE TABLE car_lists (
    id int IDENTITY(1,1) PRIMARY KEY,
    carname nvarchar(100) DEFAULT '',
    carnum nvarchar(50) DEFAULT '',
    num nvarchar(20) DEFAULT '',
    status nvarchar(20) DEFAULT N'在用',
    duid int DEFAULT 0,
    dusername nvarchar(50) DEFAULT '',
    color nvarchar(50) DEFAULT '',
    purchasedate datetime,
    price float DEFAULT 0,
    note nvarchar(1000) DEFAULT '',
    njdate datetime,
    km float DEFAULT 0
)
GO
CREATE TABLE car_booklists (
    id int IDENTITY(1,1) PRIMARY KEY,
    reason nvarchar(1000) DEFAULT '',
    createdate datetime DEFAULT (getdate()),
    udept nvarchar(100) DEFAULT '',
    udisplayname nvarchar(50) DEFAULT '',
    utel nvarchar(50) DEFAULT '',
    numbers nvarchar(50) DEFAULT '',
    begintime datetime,
    endtime datetime,
    from1 nvarchar(200) DEFAULT '',
    to1 nvarchar(200) DEFAULT '',
    from2 nvarchar(200) DEFAULT '',
    to2 nvarchar(200) DEFAULT '',
    address1 nvarchar(200) DEFAULT '',
    address2 nvarchar(200) DEFAULT '',
    address3 nvarchar(200) DEFAULT '',
    address4 nvarchar(200) DEFAULT '',
    address5 nvarchar(200) DEFAULT '',
    address6 nvarchar(200) DEFAULT '',
    contactname nvarchar(50) DEFAULT '',
    contactdept nvarchar(100) DEFAULT '',
    contacttel nvarchar(50) DEFAULT '',
    contactemail nvarchar(200) DEFAULT '',
    usecartype nvarchar(50) DEFAULT '',
    specialrequire nvarchar(1000) DEFAULT '',
    attach nvarchar(4000) DEFAULT '',
    carid int DEFAULT 0,
    carname nvarchar(100) DEFAULT '',
    carnum nvarchar(50) DEFAULT '',
    carcolor nvarchar(50) DEFAULT '',
    duid int DEFAULT 0,
    dusername nvarchar(50) DEFAULT '',
    dtel nvarchar(50) DEFAULT '',
    audit1status int DEFAULT 0,
    audit1uid int DEFAULT 0,
    audit1name nvarchar(50) DEFAULT '',
    audit1dept nvarchar(100) DEFAULT '',
    audit1note nvarchar(500) DEFAULT '',
    audit1date datetime,
    audit2status int DEFAULT 0,
    audit2uid int DEFAULT 0,
    audit2name nvarchar(50) DEFAULT '',
    audit2dept nvarchar(100) DEFAULT '',
    audit2note nvarchar(500) DEFAULT '',
    audit2date datetime,
    audit3status int DEFAULT 0,
    audit3uid int DEFAULT 0,
    audit3name nvarchar(50) DEFAULT '',
    audit3dept nvarchar(100) DEFAULT '',
    audit3note nvarchar(500) DEFAULT '',
    audit3date datetime,
    appuid int DEFAULT 0,
    appusername nvarchar(50) DEFAULT '',
    process int DEFAULT 1,
    ccemail nvarchar(500) DEFAULT '',
    isback int DEFAULT 0,
    backdate datetime,
    km1 float DEFAULT 0,
    km2 float DEFAULT 0,
    oil float DEFAULT 0,
    oilfee float DEFAULT 0,
    wxtype nvarchar(50) DEFAULT '',
    wxfee float DEFAULT 0,
    wxcontent nvarchar(1000) DEFAULT '',
    backnote nvarchar(1000) DEFAULT '',
    backname nvarchar(50) DEFAULT ''
)
GO
CREATE TABLE car_maintain (
    id int IDENTITY(1,1) PRIMARY KEY,
    carid int DEFAULT 0,
    carname nvarchar(100) DEFAULT '',
    opUserName nvarchar(50) DEFAULT '',
    opDate datetime DEFAULT (getdate()),
    fee float DEFAULT 0,
    types nvarchar(50) DEFAULT '',
    maintaindate datetime,
    note nvarchar(1000) DEFAULT '',
    uid int DEFAULT 0
)
GO
CREATE TABLE car_check (
    id int IDENTITY(1,1) PRIMARY KEY,
    carid int DEFAULT 0,
    njusername nvarchar(50) DEFAULT '',
    money float DEFAULT 0,
    njdate datetime,
    expiredate datetime,
    uid int DEFAULT 0,
    username nvarchar(50) DEFAULT '',
    note nvarchar(1000) DEFAULT '',
    adddate datetime DEFAULT (getdate())
)
GO
CREATE TABLE car_insure (
    id int IDENTITY(1,1) PRIMARY KEY,
    carid int DEFAULT 0,
    company nvarchar(100) DEFAULT '',
    insuretype nvarchar(100) DEFAULT '',
    money float DEFAULT 0,
    startdate datetime,
    expiredate datetime,
    uid int DEFAULT 0,
    username nvarchar(50) DEFAULT '',
    note nvarchar(1000) DEFAULT '',
    adddate datetime DEFAULT (getdate())
)
GO
CREATE TABLE car_km (
    id int IDENTITY(1,1) PRIMARY KEY,
    carid int DEFAULT 0,
    year int DEFAULT 0,
    month int DEFAULT 0,
    km float DEFAULT 0
)
GO
CREATE TABLE drivers_info (
    id int IDENTITY(1,1) PRIMARY KEY,
    duid int DEFAULT 0,
    drivercartype nvarchar(50) DEFAULT '',
    firstdriver datetime,
    from1 datetime,
    to1 datetime,
    birthday datetime,
    note nvarchar(1000) DEFAULT ''
)
GO
CREATE TABLE drivers_kf (
    id int IDENTITY(1,1) PRIMARY KEY,
    duid int DEFAULT 0,
    kfdate datetime,
    kf nvarchar(200) DEFAULT '',
    uid int DEFAULT 0,
    username nvarchar(50) DEFAULT '',
    adddate datetime DEFAULT (getdate())
)
GO
CREATE TABLE locations (
    id int IDENTITY(1,1) PRIMARY KEY,
    lat nvarchar(50) DEFAULT '',
    lng nvarchar(50) DEFAULT '',
    uid int DEFAULT 0,
    username nvarchar(50) DEFAULT '',
    address nvarchar(500) DEFAULT '',
    adddate datetime DEFAULT (getdate())
)
GO
CREATE TABLE hr_dept (
    id int IDENTITY(1,1) PRIMARY KEY,
    deptname nvarchar(100) DEFAULT '',
    fulldeptname nvarchar(500) DEFAULT '',
    parentid int DEFAULT 0
)
GO
CREATE TABLE hr_profiles (
    staffid int IDENTITY(1,1) PRIMARY KEY,
    displayname nvarchar(50),
    staffcode nvarchar(50),
    enname nvarchar(100),
    title nvarchar(100),
    dept nvarchar(500),
    deptid int,
    username nvarchar(50),
    office nvarchar(100),
    email nvarchar(200),
    tel nvarchar(50),
    fax nvarchar(50),
    sex nvarchar(10),
    mobile nvarchar(50),
    idcardtype nvarchar(50),
    idcard nvarchar(50),
    status nvarchar(20),
    prop nvarchar(50),
    position nvarchar(50),
    rank nvarchar(50),
    politics nvarchar(50),
    birthday datetime,
    joinin datetime,
    leavedate datetime,
    shiyongstart datetime,
    shiyongend datetime,
    zzdate datetime,
    htstart datetime,
    htend datetime,
    firstworkdate datetime,
    graduate nvarchar(100),
    majorin nvarchar(100),
    study nvarchar(50),
    jianlisource nvarchar(100),
    country nvarchar(50),
    province2 nvarchar(100),
    nation nvarchar(50),
    marry nvarchar(20),
    haschild nvarchar(20),
    blood nvarchar(20),
    privatemobile nvarchar(50),
    privateemail nvarchar(200),
    qq nvarchar(50),
    weixin nvarchar(50),
    address nvarchar(500),
    address2 nvarchar(500),
    urgentcontactpeople nvarchar(50),
    urgentcontacttel nvarchar(50),
    urgentcontactpeople2 nvarchar(50),
    urgentcontacttel2 nvarchar(50),
    shebaotype nvarchar(50),
    shebaono nvarchar(50),
    yibaono nvarchar(50),
    gjjno nvarchar(50),
    bankname nvarchar(100),
    bankcardno nvarchar(50),
    contractno nvarchar(50),
    contractbelongto nvarchar(100),
    profilecode nvarchar(50),
    note nvarchar(2000),
    leavereason nvarchar(1000),
    guid nvarchar(50)
)
GO
CREATE TABLE hr_6 (
    id int IDENTITY(1,1) PRIMARY KEY,
    staffid nvarchar(50),
    types nvarchar(20),
    from1 datetime,
    to1 datetime,
    school nvarchar(200) DEFAULT '',
    majorin nvarchar(200) DEFAULT '',
    company nvarchar(200) DEFAULT '',
    degree nvarchar(200) DEFAULT '',
    note nvarchar(1000) DEFAULT '',
    isfix int DEFAULT 0
)
GO
CREATE TABLE hr_learning (
    id int IDENTITY(1,1) PRIMARY KEY,
    staffid int DEFAULT 0,
    coursename nvarchar(200) DEFAULT '',
    from1 datetime,
    to1 datetime,
    hours float DEFAULT 0,
    teacher nvarchar(100) DEFAULT '',
    score nvarchar(50) DEFAULT '',
    note nvarchar(1000) DEFAULT ''
)
GO
CREATE VIEW v_profile AS
SELECT hr_profiles.*, hr_dept.fulldeptname
FROM hr_profiles LEFT JOIN hr_dept ON hr_profiles.deptid = hr_dept.id
GO
INSERT INTO users_dept (catname, parentid) VALUES (N'行政部', 0);
INSERT INTO users_users (username, password, displayname, email, tel, mobile, department) VALUES (N'admin', N'21232F297A57A5A743894A0E4A801FC3', N'管理员', N'admin@example.com', N'', N'', N'行政部');
INSERT INTO users_roles (rolename) VALUES (N'administrators');
INSERT INTO users_roles (rolename) VALUES (N'admin manager');
INSERT INTO users_roles (rolename) VALUES (N'admin operator');
INSERT INTO users_roles (rolename) VALUES (N'general manager');
INSERT INTO users_roles (rolename) VALUES (N'manager');
INSERT INTO users_roles (rolename) VALUES (N'supervisor');
INSERT INTO users_roles (rolename) VALUES (N'audit');
INSERT INTO users_roles (rolename) VALUES (N'drivers');
INSERT INTO users_usersinroles (uid, rolename) VALUES (1, N'administrators');
GO
