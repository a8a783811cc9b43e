#!/usr/bin/env bash
# Builds the site and starts it on http://127.0.0.1:8080/: the stand-in table and data services
# (stubs/StandInServer), Mono's FastCGI server on the web root WebRole1/src, and nginx in front.
# Ctrl-C or TERM stops all three. --no-build starts what was built before.
set -e
root=$(cd "$(dirname "$0")" && pwd)
web="$root/WebRole1/src"
[ "$1" = --no-build ] || dotnet build "$root/WebRole1.slnx"

run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:8080;
        root $web;
        location / {
            fastcgi_pass 127.0.0.1:9000;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF

pids=()
trap 'kill "${pids[@]}" 2>/dev/null; wait; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
mono "$root/stubs/StandInServer/bin/Debug/net48/StandInServer.exe" & pids+=($!)
fastcgi-mono-server4 /applications=/:"$web" /socket=tcp:127.0.0.1:9000 & pids+=($!)
nginx -p "$run" -e "$run/error.log" -c "$run/nginx.conf" -g 'daemon off;' & pids+=($!)
echo "Site: http://127.0.0.1:8080/"
wait
