#!/usr/bin/env bash
# Starts Back end's site with all it needs: MariaDB, the SQL Server stand-in (stubs/SqlServer),
# the SMTP server (aiosmtpd, mails kept in /tmp/backend/mail), mono-fastcgi-server4 and nginx
# on http://127.0.0.1:8080/. "bash start.sh stop" stops them.
cd "$(dirname "$0")"
RUN=/tmp/backend
if [ "$1" = stop ]; then
    nginx -p "$PWD/" -c nginx.conf -s stop 2>/dev/null
    for pid in "$RUN"/*.pid; do [ -f "$pid" ] && kill "$(cat "$pid")" 2>/dev/null; done
    service mariadb stop >/dev/null
    exit 0
fi
set -e
mkdir -p "$RUN"/mail/{tmp,new,cur}
dotnet build BackEnd.csproj -v q -nologo
dotnet build stubs/SqlServer -v q -nologo
service mariadb start
mysql < db/schema.sql
nohup dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 14330 > "$RUN/sqlserver.log" 2>&1 &
echo $! > "$RUN/sqlserver.pid"
nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$RUN/mail" > "$RUN/smtp.log" 2>&1 &
echo $! > "$RUN/smtp.pid"
nohup fastcgi-mono-server4 /applications=/:"$PWD/site/" /socket=tcp:127.0.0.1:9000 > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"
nginx -p "$PWD/" -c nginx.conf
for i in $(seq 120); do
    curl -sf -o /dev/null http://127.0.0.1:8080/Login.aspx && break
    sleep 1
done
echo "Back end: browse http://127.0.0.1:8080/ and sign in as admin / admin"
