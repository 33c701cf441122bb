#!/bin/bash
# Builds the Span Margin page, lays the OM database from stubs/ and serves src/draroria with
# mono-fastcgi-server4 behind nginx on 127.0.0.1:8080.
#   ./run.sh        serves in the foreground until stopped
#   ./run.sh test   runs the tests in tests/ against it, then stops it
set -e
cd "$(dirname "$0")"
dotnet build src/draroria
mkdir -p src/draroria/App_Data
rm -f src/draroria/App_Data/OM.db
sqlite3 src/draroria/App_Data/OM.db < stubs/OM.sql
fastcgi-mono-server4 /applications=/:"$PWD/src/draroria" /socket=tcp:127.0.0.1:9000 &
MONO=$!
trap 'kill $MONO $NGINX 2>/dev/null' EXIT
if [ "$1" != test ]; then
    nginx -p "$PWD/" -c host/nginx.conf -e stderr
    exit
fi
nginx -p "$PWD/" -c host/nginx.conf -e stderr &
NGINX=$!
for i in $(seq 60); do curl -sf -o /dev/null http://127.0.0.1:8080/CSS/Grid.css && break; sleep 1; done
dotnet test tests
