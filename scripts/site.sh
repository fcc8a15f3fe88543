#!/usr/bin/env bash
# The web services site (site/), served as IIS would: fastcgi-mono-server4 runs it as one ASP.NET application,
# nginx listens on the ports its clients use (settings _TWS_WCFUSER, BelmeRa, Admin, Tws_AdminWebSvc,
# Tws_DirectoryWebSvc) and passes the .svc/.asmx requests to it. The site reads the same settings file as the
# service (site/TWS_Settings.ini is TWS_Core/TWS_Settings.ini); the build puts its assemblies in site/bin.
# Usage: scripts/site.sh start | stop. Start returns when the site answers; nginx.conf, pids and logs are in
# site/data/run.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
site="$root/site"
run="$site/data/run"
setting() { sed -n "s/^$1=\([^#[:space:]]*\).*/\1/p" "$site/TWS_Settings.ini"; }

stop() {
    for name in nginx fastcgi; do
        if [ -f "$run/$name.pid" ]; then
            kill "$(cat "$run/$name.pid")" 2>/dev/null || true
            rm -f "$run/$name.pid"
        fi
    done
}

[ "${1:-start}" = stop ] && { stop; exit 0; }
stop
mkdir -p "$run"
fastcgi_port=$(setting SiteFastCgiPort)
listen=""
for key in _TWS_WCFUSER BelmeRa Admin Tws_AdminWebSvc Tws_DirectoryWebSvc; do
    listen+="        listen 127.0.0.1:$(setting "$key");"$'\n'
done
cat > "$run/nginx.conf" <<EOF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 256; }
http {
    access_log $run/nginx-access.log;
    client_body_temp_path $run/client_body;
    fastcgi_temp_path $run/fastcgi_temp;
    proxy_temp_path $run/proxy_temp;
    uwsgi_temp_path $run/uwsgi_temp;
    scgi_temp_path $run/scgi_temp;
    client_max_body_size 50m;
    server {
$listen
        location ~ \.(svc|asmx)(/|\$) {
            fastcgi_split_path_info ^(.+\.(?:svc|asmx))(.*)\$;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO \$fastcgi_path_info;
            fastcgi_param SCRIPT_FILENAME $site\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fastcgi_port;
        }
        location / { return 404; }
    }
}
EOF
fastcgi-mono-server4 --applications=/:"$site" --socket=tcp:127.0.0.1:"$fastcgi_port" \
    --logfile="$run/fastcgi.log" --loglevels=Standard > "$run/fastcgi.out" 2>&1 &
echo $! > "$run/fastcgi.pid"
nginx -p "$run" -c "$run/nginx.conf" -e "$run/nginx-error.log"

url="http://127.0.0.1:$(setting _TWS_WCFUSER)/tws/tws_toolkitwebsvc/tws_toolkitwebsvc.svc?wsdl"
for _ in $(seq 120); do
    curl -sf -o /dev/null "$url" && { echo "site listening (fastcgi 127.0.0.1:$fastcgi_port)"; exit 0; }
    sleep 0.5
done
echo "site.sh: the site did not answer at $url (see $run)" >&2
exit 1
