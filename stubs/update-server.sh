#!/usr/bin/env bash
# Stand-in for the update server: serves stubs/update-server/ on 127.0.0.1, over FTP (port 2121,
# anonymous, read-only, with Debian's python3-pyftpdlib) and HTTP (port 8080, python3's http.server).
set -eu
cd "$(dirname "$0")/update-server"
if ! /usr/bin/python3 -c "import pyftpdlib" 2>/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y python3-pyftpdlib
fi
/usr/bin/python3 -m http.server 8080 --bind 127.0.0.1 &
trap 'kill $!' EXIT
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 2121 -d .
