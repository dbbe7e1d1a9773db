#!/bin/bash
# Starts the example: MariaDB on 127.0.0.1:3307 (data in .run/), the build copied into
# example/bin, Mono's FastCGI server and nginx on http://127.0.0.1:8080/.
#   example/start.sh        install what is missing, start everything
#   example/start.sh db     start MariaDB alone (the tests use this)
#   example/start.sh install  install the Debian packages alone
#   example/start.sh stop   stop everything
set -e
ROOT="$(cd "$(dirname "$0")/.." && pwd)"
RUN="$ROOT/.run"
DB="$RUN/mariadb"
mkdir -p "$RUN"

install() {
	local missing=""
	for p in mono-complete mono-fastcgi-server4 nginx-light mariadb-server fonts-dejavu-core; do
		dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
	done
	if [ -n "$missing" ]; then
		apt-get update -qq
		DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
	fi
}

start_db() {
	if mariadb-admin --socket="$DB/sock" ping >/dev/null 2>&1; then return; fi
	if [ ! -d "$DB/mysql" ]; then
		mariadb-install-db --user=root --datadir="$DB" >/dev/null
		NEW=1
	fi
	mariadbd --user=root --datadir="$DB" --socket="$DB/sock" --bind-address=127.0.0.1 --port=3307 \
		--pid-file="$DB/pid" --log-error="$DB/error.log" >/dev/null 2>&1 &
	for i in $(seq 60); do
		mariadb-admin --socket="$DB/sock" ping >/dev/null 2>&1 && break
		sleep 1
	done
	if [ -n "$NEW" ]; then
		mariadb --socket="$DB/sock" -e "CREATE DATABASE proedit2; CREATE USER 'proedit2'@'127.0.0.1' IDENTIFIED BY 'proedit2'; GRANT ALL ON proedit2.* TO 'proedit2'@'127.0.0.1';"
		mariadb --socket="$DB/sock" proedit2 < "$ROOT/example/schema.sql"
	fi
}

build() {
	dotnet build "$ROOT/src/ProEdit2.csproj" -c Release -o "$RUN/build" >/dev/null
	mkdir -p "$ROOT/example/bin"
	cp "$RUN"/build/*.dll "$ROOT/example/bin/"
}

stop() {
	[ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
	pkill -f "fastcgi-mono-server4.exe.*$ROOT/example" 2>/dev/null || true
	[ -f "$DB/pid" ] && kill "$(cat "$DB/pid")" 2>/dev/null || true
	rm -f "$RUN/nginx.pid"
}

start_web() {
	cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events {}
http {
	access_log off;
	include /etc/nginx/mime.types;
	server {
		listen 127.0.0.1:8080;
		root $ROOT/example;
		index Default.aspx;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:9000;
		}
	}
}
CONF
	MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$ROOT/example" /socket=tcp:127.0.0.1:9000 \
		> "$RUN/fastcgi.log" 2>&1 &
	nginx -c "$RUN/nginx.conf" -p "$RUN"
	echo "ProEdit2 example: http://127.0.0.1:8080/  (stop: example/start.sh stop)"
}

case "$1" in
	db) install; start_db ;;
	install) install ;;
	stop) stop ;;
	*) install; start_db; build; start_web ;;
esac
