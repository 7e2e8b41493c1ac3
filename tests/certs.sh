#!/usr/bin/env bash
# Makes a test CA, certificates and CRLs in DIR, and puts them into Mono's stores of $HOME.
# Usage: tests/certs.sh DIR [CRL_PORT]; the certificates name http://127.0.0.1:CRL_PORT/ca.crl.
set -eu
dir=$1; port=${2:-8081}
mkdir -p "$dir" && cd "$dir"
cat > ext.cnf <<CNF
[ca]
default_ca = ca_default
[ca_default]
database = index.txt
crlnumber = crlnumber
default_md = sha256
default_crl_days = 30
[root]
basicConstraints = critical, CA:true
keyUsage = critical, keyCertSign, cRLSign
[user]
keyUsage = digitalSignature, nonRepudiation, keyEncipherment, dataEncipherment
crlDistributionPoints = URI:http://127.0.0.1:$port/ca.crl
[nolink]
keyUsage = digitalSignature, keyEncipherment
CNF
: > index.txt; echo 01 > crlnumber
ca() { openssl req -x509 -newkey rsa:2048 -nodes -keyout $1.key -out $1.cer -days 3650 -subj "/CN=$2/O=Test" -extensions root -config ext.cnf -set_serial $3 2>/dev/null; }
cert() { # name CN serial extensions
  openssl req -newkey rsa:2048 -nodes -keyout $1.key -out $1.csr -subj "/CN=$2/O=Test" 2>/dev/null
  openssl x509 -req -in $1.csr -CA ca.cer -CAkey ca.key -set_serial $3 -days 365 -extfile ext.cnf -extensions $4 -out $1.cer 2>/dev/null
}
ca ca "Test CA" 1
ca ca2 "Other CA" 2
cert user "Test User" 101 user
cert other "Other Person" 102 user
cert revoked "Revoked User" 103 user
cert nolink "No Link" 104 nolink
openssl ca -config ext.cnf -keyfile ca.key -cert ca.cer -revoke revoked.cer 2>/dev/null
crl() { openssl ca -config ext.cnf -keyfile $1.key -cert $1.cer -gencrl 2>/dev/null | openssl crl -outform DER -out $1.crl; }
crl ca
: > index.txt; crl ca2
openssl pkcs12 -export -inkey user.key -in user.cer -out user.pfx -passout pass:test -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1
certmgr -add -c -p test My user.pfx >/dev/null
certmgr -add -c Trust ca.cer >/dev/null
certmgr -add -c AddressBook user.cer >/dev/null
certmgr -add -c AddressBook other.cer >/dev/null
