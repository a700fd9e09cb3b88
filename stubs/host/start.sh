#!/usr/bin/env bash
# Stand-in for IIS: builds the site and serves Site/ on 127.0.0.1 with nginx in front of
# fastcgi-mono-server4, beside the SMTP sink (stubs/smtp) and the payment stand-in (stubs/payment).
# Makes the database from Site/App_Data/initial.sql when the file is missing. Prints the address.
set -euo pipefail
top=$(cd "$(dirname "$0")/../.." && pwd)
run=$top/.run
SITE_PORT=${SITE_PORT:-8080} FCGI_PORT=${FCGI_PORT:-9000} PAY_PORT=${PAY_PORT:-8081}
mkdir -p "$run/mail" "$run/nginx"
bash "$top/stubs/odbc/build.sh" >/dev/null
dotnet build "$top/Site/Site.csproj" -nologo -v q >"$run/build.log" || { cat "$run/build.log"; exit 1; }
# MONO_URI_DOTNETRELATIVEORABSOLUTE: Uri.TryCreate("/page", UriKind.RelativeOrAbsolute) gives a
# relative Uri, as on .NET (Mono otherwise makes it file:///page), so site-relative ReturnUrls are local.
export ODBCSYSINI=$top/stubs/odbc MONO_IOMAP=all MONO_URI_DOTNETRELATIVEORABSOLUTE=true
db=$top/Site/App_Data/shop.db
if [ ! -f "$db" ]; then
  printf '[shop]\nDriver=Jet Stand-in\nDatabase=%s\n' "$db" >"$run/odbc.ini"
  # The settings name the site (KeepAlivePages, FromWebAddress) and the payment stand-in
  # (TransactionUrl) at the ports this start was given.
  sed "s|127.0.0.1:8080|127.0.0.1:$SITE_PORT|g; s|127.0.0.1:8081|127.0.0.1:$PAY_PORT|g" "$top/Site/App_Data/initial.sql" |
    ODBCINI=$run/odbc.ini isql -b shop >"$run/initdb.log" 2>&1 || { cat "$run/initdb.log"; rm -f "$db"; exit 1; }
fi
start() { # name, command...
  local name=$1; shift
  setsid "$@" >"$run/$name.log" 2>&1 </dev/null &
  echo $! >"$run/$name.pid"
}
start smtp /usr/bin/python3 "$top/stubs/smtp/sink.py" "$run/mail"
start payment /usr/bin/python3 "$top/stubs/payment/service.py" "$PAY_PORT" "http://127.0.0.1:$SITE_PORT"
start fastcgi fastcgi-mono-server4 /applications=/:"$top/Site/" /root="$top/Site" /socket=tcp:127.0.0.1:"$FCGI_PORT"
# IIS does not serve App_Data or bin (Mono does): nginx keeps them out. MONO_IOMAP (above) matches
# page names in any letter case, as IIS does; for the files, app_data stands for App_Data.
ln -sfn App_Data "$top/Site/app_data"
cat >"$run/nginx/nginx.conf" <<CONF
daemon off;
pid $run/nginx/nginx.pid;
error_log $run/nginx/error.log;
events {}
http {
  access_log $run/nginx/access.log;
  client_body_temp_path $run/nginx/body;
  fastcgi_temp_path $run/nginx/fastcgi;
  proxy_temp_path $run/nginx/proxy;
  uwsgi_temp_path $run/nginx/uwsgi;
  scgi_temp_path $run/nginx/scgi;
  server {
    listen 127.0.0.1:$SITE_PORT;
    root $top/Site;
    location ~* ^/(app_data|bin|obj)/ { return 404; }
    location = / { rewrite ^ /Default.aspx last; }
    # A folder address without its final slash: IIS redirects on the same host and port (Mono's own
    # redirect drops the port), then serves the folder's Default.aspx.
    if (-d \$request_filename) { rewrite ^(.*[^/])\$ \$1/ permanent; }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
      fastcgi_pass 127.0.0.1:$FCGI_PORT;
    }
  }
}
CONF
start nginx nginx -c "$run/nginx/nginx.conf"
for i in $(seq 1 120); do
  if curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$SITE_PORT/KeepAlive.aspx" | grep -q 200; then
    echo "http://127.0.0.1:$SITE_PORT/"; exit 0
  fi
  sleep 1
done
echo "site did not start; see $run/*.log" >&2; exit 1
