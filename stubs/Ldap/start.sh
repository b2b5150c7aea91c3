#!/usr/bin/env bash
# Stand-in for Active Directory: Debian's slapd on ldap://127.0.0.1:389/ with base dc=car,dc=local,
# loaded from people.ldif (user uid=zhangsan,ou=people,dc=car,dc=local, password Zs123456).
# Usage: start.sh RUN_FOLDER   (builds a throwaway config and database there, then runs slapd in the foreground)
set -eu
HERE=$(cd "$(dirname "$0")" && pwd)
RUN=${1:-/tmp/car-run}/ldap
rm -rf "$RUN" && mkdir -p "$RUN/db"
cat > "$RUN/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
modulepath /usr/lib/ldap
moduleload back_mdb
pidfile $RUN/slapd.pid
database mdb
suffix "dc=car,dc=local"
rootdn "cn=admin,dc=car,dc=local"
directory $RUN/db
access to attrs=userPassword by anonymous auth by self read by * none
access to * by * read
CONF
slapadd -f "$RUN/slapd.conf" -l "$HERE/people.ldif" -q
exec slapd -d 0 -f "$RUN/slapd.conf" -h ldap://127.0.0.1:389/
