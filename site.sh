#!/usr/bin/env bash
# ./site.sh start: runs the site until Ctrl-C.  ./site.sh test: runs the tests on a fresh database.
set -e
cd "$(dirname "$0")"
pkgs="mono-complete mono-fastcgi-server4 nginx sqlite3 curl"
dpkg -s $pkgs > /dev/null 2>&1 || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $pkgs; }
[ "$1" = test ] && rm -f src/App_Data/MF.db
[ -f src/App_Data/MF.db ] || sqlite3 src/App_Data/MF.db < src/App_Data/MF.sql
fastcgi-mono-server4 /applications=/:"$PWD/src" /socket=tcp:127.0.0.1:9000 > fastcgi.log 2>&1 &
pids=$!
nginx -p "$PWD" -c nginx.conf -e stderr &
pids="$pids $!"
trap 'kill $pids' EXIT
url=http://127.0.0.1:8080/MF/frmTransferInBook.aspx
echo "Transfer In Book: $url"
[ "$1" = test ] || { wait; exit; }
for i in $(seq 60); do curl -sf -o /dev/null -m 60 "$url" && break; sleep 2; done
dotnet test tests
