#!/usr/bin/env bash
# Starts the stand-in scheduler server in the background unless one answers on its port already:
# makes its certificate with openssl (never committed), trusts it for Mono (cert-sync --user),
# runs the server and waits until it answers. Arguments go to the server (--dial-in "49 30 1234").
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
up() { (exec 3<>/dev/tcp/127.0.0.1/8443) 2>/dev/null; }
if up; then echo "scheduler already runs on https://localhost:8443"; exit 0; fi
mkdir -p "$here/cert"
if [ ! -s "$here/cert/cert.pem" ] || ! openssl x509 -checkend 86400 -noout -in "$here/cert/cert.pem" >/dev/null; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj "/CN=localhost/O=stand-in $(date +%s)" \
    -addext subjectAltName=DNS:localhost,IP:127.0.0.1 \
    -keyout "$here/cert/key.pem" -out "$here/cert/cert.pem" 2>/dev/null
  cert-sync --user "$here/cert/cert.pem" >/dev/null
fi
dotnet build "$here/SchedulerServer.csproj" -v q -nologo >/dev/null
nohup dotnet "$here/bin/Debug/net10.0/SchedulerServer.dll" --cert "$here/cert" "$@" > "$here/cert/server.log" 2>&1 &
echo $! > "$here/cert/server.pid"
for _ in $(seq 60); do up && { echo "scheduler runs on https://localhost:8443"; exit 0; }; sleep 1; done
cat "$here/cert/server.log"; exit 1
