#!/bin/bash
# Starts the site on this machine: the SQL Server stand-in (stubs/SqlServer, database created from db/N47.sql on
# first start), fastcgi-mono-server4 serving web/, and nginx in front of it; everything binds to 127.0.0.1.
# Settings: SB_HTTP_PORT (8080), SB_FCGI_PORT (9000), SB_DATA (./data: database files, nginx config and logs).
# The stand-in listens on the port that web/web.config's connection strings name.
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
HTTP_PORT=${SB_HTTP_PORT:-8080}
FCGI_PORT=${SB_FCGI_PORT:-9000}
SQL_PORT=$(grep -o '127.0.0.1,[0-9]*' web/web.config | head -1 | cut -d, -f2)
DATA=$(mkdir -p "${SB_DATA:-$ROOT/data}" && cd "${SB_DATA:-$ROOT/data}" && pwd)
SQL_DLL=stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll

if [ ! -f web/bin/SB_BLL.dll ] || [ ! -f "$SQL_DLL" ]; then
    dotnet build SB.sln
fi
mkdir -p "$DATA/run"
trap 'kill $(jobs -p) 2>/dev/null' EXIT INT TERM

dotnet "$SQL_DLL" --port $SQL_PORT --data "$DATA" --init db/N47.sql > "$DATA/run/sqlserver.log" 2>&1 &
for i in $(seq 1 100); do
    grep -q "listening" "$DATA/run/sqlserver.log" 2>/dev/null && break
    kill -0 $! 2>/dev/null || { cat "$DATA/run/sqlserver.log"; exit 1; }
    sleep 0.2
done

fastcgi-mono-server4 /applications=/:"$ROOT/web" /socket=tcp:127.0.0.1:$FCGI_PORT > "$DATA/run/fastcgi.log" 2>&1 &

cat > "$DATA/run/nginx.conf" <<CONF
worker_processes 1;
daemon off;
pid $DATA/run/nginx.pid;
error_log $DATA/run/nginx.err;
events { worker_connections 256; }
http {
    access_log off;
    charset utf-8;
    client_max_body_size 50m;
    client_body_temp_path $DATA/run/nginx_body;
    fastcgi_temp_path $DATA/run/nginx_fastcgi;
    fastcgi_read_timeout 300s;
    server {
        listen 127.0.0.1:$HTTP_PORT;
        root $ROOT/web;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
        }
    }
}
CONF
nginx -e "$DATA/run/nginx.err" -c "$DATA/run/nginx.conf" &

echo "Login: http://127.0.0.1:$HTTP_PORT/SB/login/SysLogin.aspx"
wait
