@echo off
rem Run by Setup (BaseCheck.ChangeMSSQLSecurity) on Windows: lets the SQL Express instance accept
rem SQL Server logins such as sa (mixed authentication), then restarts the service.
sqlcmd -E -S .\SQLEXPRESS -Q "EXEC xp_instance_regwrite N'HKEY_LOCAL_MACHINE', N'Software\Microsoft\MSSQLServer\MSSQLServer', N'LoginMode', REG_DWORD, 2"
net stop MSSQL$SQLEXPRESS /y
net start MSSQL$SQLEXPRESS
