#!/bin/bash
# Plays the part of the client-side signing tool (a program on the user's machine, not rebuilt here):
# fetches the file to sign from the site, stamps it through the signing stand-in (stubs/SignPDF, on
# 127.0.0.1:8093), and posts the signed file back to the site's /WS/FileUploadHandler.aspx?Id=<session>,
# as the tool does. Prints the site's answer.
# Usage: stubs/SignTool/sign.sh <session-id> <file-url> [signer]
#   file-url: the site's BaseURL plus the file's path, e.g. http://127.0.0.1:8080/Uploads/VanBanDennqtfile/2024/5/a.pdf
set -e
[ $# -ge 2 ] || { echo "usage: $0 <session-id> <file-url> [signer]" >&2; exit 2; }
SESSION=$1 URL=$2 SIGNER=${3:-Ký số}
SITE=$(echo "$URL" | cut -d/ -f1-3)
TMP=$(mktemp -d)
trap 'rm -rf "$TMP"' EXIT
curl -sSf -o "$TMP/in.pdf" "$(python3 -c 'import sys, urllib.parse; print(urllib.parse.quote(sys.argv[1], safe=":/?=&%"))' "$URL")"
TEXT=$(printf '%s' "$SIGNER" | sed -e 's/&/\&amp;/g' -e 's/</\&lt;/g' -e 's/>/\&gt;/g')
{
  printf '<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/"><soap:Body><Sign xmlns="http://ca.gov.vn/"><inPdf>'
  base64 -w0 "$TMP/in.pdf"
  printf '</inPdf><imgBuff></imgBuff><PIN></PIN><signerEmail>%s</signerEmail><sigType>0</sigType><sigText>%s</sigText>' "$TEXT" "$TEXT"
  printf '<page>1</page><llx>380</llx><lly>60</lly><width>160</width><height>60</height><tsaUrl></tsaUrl></Sign></soap:Body></soap:Envelope>'
} > "$TMP/request.xml"
curl -sSf -H 'Content-Type: text/xml; charset=utf-8' -H 'SOAPAction: "http://ca.gov.vn/Sign"' --data-binary @"$TMP/request.xml" \
  http://127.0.0.1:8093/SignPDF.asmx > "$TMP/response.xml"
NAME=$(basename "${URL%%\?*}")
sed -e 's/.*<SignResult>//' -e 's/<\/SignResult>.*//' "$TMP/response.xml" | base64 -d > "$TMP/signed.pdf"
curl -sSf -F "uploadfile=@$TMP/signed.pdf;filename=\"$NAME\";type=application/pdf" "$SITE/WS/FileUploadHandler.aspx?Id=$SESSION"
echo
