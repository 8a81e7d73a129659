#!/bin/bash
# Starts the site with everything it needs on this machine: builds when there is no build yet,
# starts PostgreSQL and creates the database when it is new, starts the stand-ins of the outside
# services, then serves the site on http://127.0.0.1:8080/ until Ctrl-C.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
DB=${OFFICE_DATABASE:-zallelio}
[ -f src/VOfficeProject/bin/VOfficeProject.dll ] || dotnet build Office.sln
./db.sh "$DB"
# The folders the exchange with other agencies writes its messages to, as on the server.
mkdir -p src/VOfficeProject/Uploads/LienThong/Sender src/VOfficeProject/Uploads/LienThong/Receiver
# The folder of the signature images that /MyInfo.aspx uploads, as on the server.
mkdir -p src/VOfficeProject/Uploads/SignImage
stubs/services.sh start zallelio_services
trap 'stubs/services.sh stop' EXIT
mono stubs/WebHost/bin/Debug/net48/WebHost.exe --root src/VOfficeProject --port "${PORT:-8080}" --address 127.0.0.1
