#!/usr/bin/env bash
# Makes the stand-in CA and the certificate for api.bookings.example and www.bookings.example that
# the booking-service replacement's proxy speaks TLS with, and trusts the CA on this machine
# (update-ca-certificates; ca-certificates-mono passes it on to Mono). Each CA gets a name of its own,
# as Mono keeps a CA it was once given and would match a new one of the same name against it.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p certs
cd certs
if [ ! -f server.pfx ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=GalneTor Stand-in CA $(date +%s%N)" -keyout ca.key -out ca.crt 2>/dev/null
  openssl req -newkey rsa:2048 -nodes -subj "/CN=api.bookings.example" -keyout server.key -out server.csr 2>/dev/null
  printf 'subjectAltName=DNS:api.bookings.example,DNS:www.bookings.example\nextendedKeyUsage=serverAuth\n' > server.ext
  openssl x509 -req -in server.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 3650 -extfile server.ext -out server.crt 2>/dev/null
  openssl pkcs12 -export -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1 -in server.crt -inkey server.key -certfile ca.crt -passout pass: -out server.pfx
fi
cp ca.crt /usr/local/share/ca-certificates/galnetor-standin-ca.crt
update-ca-certificates >/dev/null 2>&1
