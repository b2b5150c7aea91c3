@echo off
rem Run by Setup (BaseCheck.ChangeMSSQLSecurity) on Windows: lets the default SQL Server instance accept
rem SQL Server logins such as sa (mixed authentication), then restarts the service.
sqlcmd -E -S . -Q "EXEC xp_instance_regwrite N'HKEY_LOCAL_MACHINE', N'Software\Microsoft\MSSQLServer\MSSQLServer', N'LoginMode', REG_DWORD, 2"
net stop MSSQLSERVER /y
net start MSSQLSERVER
