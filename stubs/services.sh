#!/bin/bash
# Usage: stubs/services.sh start [database] | stop
# Starts, in the background on 127.0.0.1, the stand-ins of the outside services the site calls, each
# ASMX one served by the WebHost stand-in: the document exchange hub (stubs/Hub, port 8091), the SMS
# gateway (stubs/SMSGateway, 8092), the PDF signing service (stubs/SignPDF, 8093), and Debian's aiosmtpd
# as the mail server (587; it keeps each message in the maildir run/mail). It builds nothing. It loads
# hub.sql, sms.sql and signpdf.sql into the database (default zallelio) when their schema is missing,
# and makes the client certificate that the signing pages load beside the site when it is missing: a
# self-signed test certificate without a key, which opens whatever password is given. Pids and logs go
# to run/. "stop" ends what "start" started.
set -e
cd "$(dirname "$0")/.."
RUN=run
SERVICES="Hub:8091:WS/wsDonViNgoai.asmx SMSGateway:8092:SMSService.asmx SignPDF:8093:SignPDF.asmx"

stop() {
  for f in $RUN/Hub.pid $RUN/SMSGateway.pid $RUN/SignPDF.pid $RUN/smtp.pid; do
    if [ -f "$f" ]; then kill "$(cat "$f")" 2>/dev/null || true; rm -f "$f"; fi
  done
}

case "$1" in
start)
  DB=${2:-zallelio}
  mkdir -p $RUN/mail/cur $RUN/mail/new $RUN/mail/tmp
  stop
  export PGPASSWORD=zallelio
  PSQL="psql -q -h 127.0.0.1 -U zallelio -d $DB -v ON_ERROR_STOP=1"
  psql -q -h 127.0.0.1 -U zallelio -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = '$DB'" | grep -q 1 || \
    psql -q -h 127.0.0.1 -U zallelio -d postgres -c "CREATE DATABASE \"$DB\" ENCODING 'UTF8' TEMPLATE template0"
  for s in hub:stubs/Hub/hub.sql sms:stubs/SMSGateway/sms.sql signpdf:stubs/SignPDF/signpdf.sql; do
    $PSQL -tAc "SELECT 1 FROM pg_namespace WHERE nspname = '${s%%:*}'" | grep -q 1 || $PSQL -f "${s#*:}" >/dev/null
  done
  for cert in 3108937_VGCA_Application_Provider_certificate.p12 APP_ID_VGCA_Application_Provider_certificate.p12; do
    [ -f "src/VOfficeProject/App_Data/$cert" ] || openssl req -x509 -newkey rsa:2048 -nodes -keyout /dev/null -days 3650 \
      -subj "/CN=Office test client" -outform DER -out "src/VOfficeProject/App_Data/$cert" 2>/dev/null
  done
  for s in $SERVICES; do
    IFS=: read -r name port asmx <<< "$s"
    OFFICE_DATABASE="$DB" nohup mono stubs/WebHost/bin/Debug/net48/WebHost.exe --root "stubs/$name" --port "$port" --address 127.0.0.1 \
      > "$RUN/$name.log" 2>&1 &
    echo $! > "$RUN/$name.pid"
  done
  nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:587 -c aiosmtpd.handlers.Mailbox "$RUN/mail" > "$RUN/smtp.log" 2>&1 &
  echo $! > "$RUN/smtp.pid"
  # Each answers (and has compiled its .asmx) before this returns.
  for s in $SERVICES; do
    IFS=: read -r name port asmx <<< "$s"
    for i in $(seq 120); do
      curl -sf -o /dev/null "http://127.0.0.1:$port/$asmx?wsdl" && break
      [ "$i" = 120 ] && { echo "$name did not start; see $RUN/$name.log" >&2; exit 1; }
      sleep 0.5
    done
  done
  for i in $(seq 60); do
    (exec 3<>/dev/tcp/127.0.0.1/587) 2>/dev/null && break
    [ "$i" = 60 ] && { echo "the mail server did not start; see $RUN/smtp.log" >&2; exit 1; }
    sleep 0.5
  done
  ;;
stop)
  stop
  ;;
*)
  echo "usage: $0 start [database] | stop" >&2
  exit 2
  ;;
esac
