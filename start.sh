#!/usr/bin/env bash
# Starts the stand-ins and the two web applications on 127.0.0.1 (build first: dotnet build Enterprise.sln).
#   SQL Server stand-in 127.0.0.1:1433 (sa / Sa123456), SMTP 127.0.0.1:2525, SMS 127.0.0.1:8025,
#   LDAP 127.0.0.1:389 (slapd), mono-fastcgi-server4 127.0.0.1:9000, nginx http://127.0.0.1:8080/
# Logs, data and pid files go to $RUN_DIR (default /tmp/car-run). "bash start.sh stop" stops them.
set -u
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=${RUN_DIR:-/tmp/car-run}
mkdir -p "$RUN"
stop() { for p in "$RUN"/*.pid; do [ -f "$p" ] && kill "$(cat "$p")" 2>/dev/null; rm -f "$p"; done; sleep 1; }
wait_port() { for _ in $(seq 1 60); do (echo > /dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 did not open" >&2; return 1; }
start() { # name, command...
  local name=$1; shift
  nohup "$@" > "$RUN/$name.log" 2>&1 &
  echo $! > "$RUN/$name.pid"
}
stop
[ "${1:-}" = stop ] && exit 0

start sqlserver dotnet "$ROOT/stubs/SqlServer/bin/SqlServer.dll" --port 1433 --data "$RUN/sqldata" --sa-password Sa123456
start smtp /usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Debugging
start sms python3 "$ROOT/stubs/Sms/sms_server.py" 8025 "$RUN/sms.log"
start ldap bash "$ROOT/stubs/Ldap/start.sh" "$RUN"
# The profile application (/profile) is 003_profileprofile/src, its pages in the folder profile (namespace
# profile.profile): http://127.0.0.1:8080/profile/profile/staff_staff_Import.aspx. nginx finds it through the
# link $RUN/webroot/profile.
P="$RUN/webroot/profile"; [ -L "$P" ] || rm -rf "$P"; mkdir -p "$RUN/webroot"; ln -sfn "$ROOT/003_profileprofile/src" "$P"
start fastcgi fastcgi-mono-server4 "/applications=/:$ROOT/001_Car/src,/profile:$ROOT/003_profileprofile/src" /socket=tcp:127.0.0.1:9000
sed -e "s#@ROOT@#$ROOT#g" -e "s#@RUN@#$RUN#g" "$ROOT/stubs/nginx.conf" > "$RUN/nginx.conf"
start nginx nginx -c "$RUN/nginx.conf" -g "daemon off; pid $RUN/nginx.pid.tmp;"
for p in 1433 2525 8025 389 9000 8080; do wait_port $p || exit 1; done
echo "started: http://127.0.0.1:8080/Car/Car/login.aspx  (first run: http://127.0.0.1:8080/Helpdesk/Install/default.aspx)"
