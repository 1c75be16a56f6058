#!/bin/bash
# Starts the example site at http://127.0.0.1:8080/ (fastcgi-mono-server4 behind nginx) until stopped.
set -euo pipefail
cd "$(dirname "$0")"
web="$PWD/Web"
dotnet build ../src -c Release -o "$web/bin"

db="$web/App_Data/lang.db"
if [ ! -f "$db" ]; then
    mkdir -p "$web/App_Data"
    sqlite3 "$db" < ../src/Schema.sql
    sqlite3 "$db" ".import --csv languages.csv T_LANG_LIST"
fi

run=$(mktemp -d)
cat > "$run/nginx.conf" <<EOF
daemon off;
pid $run/nginx.pid;
error_log stderr;
events {}
http {
    include /etc/nginx/mime.types;
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    server {
        listen 127.0.0.1:8080;
        root $web;
        location /Common/ { }
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
EOF
nginx -p "$run" -c "$run/nginx.conf" -e stderr &
nginx_pid=$!
trap 'kill $nginx_pid' EXIT
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:9000
