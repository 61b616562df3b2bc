#!/usr/bin/env bash
# Part of the SQL Server stand-in: runs a command against a fresh FFMS database.
# Starts PostgreSQL, creates the login ffms and a fresh database ffms from db/FFMS.sql and the
# given data files, starts the stand-in on 127.0.0.1 (port $SQLSERVER_PORT, 1433 by default),
# runs the command, stops the stand-in and exits with the command's status.
# Usage: stubs/SqlServer/run.sh [data.sql ...] -- command [argument ...]
set -euo pipefail
root="$(cd "$(dirname "$0")/../.." && pwd)"
port="${SQLSERVER_PORT:-1433}"
data=()
while [ "$#" -gt 0 ] && [ "$1" != "--" ]; do data+=("$1"); shift; done
[ "$#" -gt 0 ] && shift

pg_lsclusters -h | grep -q '^15 *main ' || pg_createcluster 15 main
pg_ctlcluster 15 main start 2>/dev/null || true
until runuser -u postgres -- psql -qAtc 'select 1' >/dev/null 2>&1; do sleep 1; done
runuser -u postgres -- psql -q -v ON_ERROR_STOP=1 <<'SQL'
select 'create role ffms login' where not exists (select from pg_roles where rolname = 'ffms') \gexec
alter role ffms password 'ffms';
drop database if exists ffms with (force);
create database ffms owner ffms;
SQL
files=(-f "$root/db/FFMS.sql")
for file in "${data[@]}"; do files+=(-f "$file"); done
PGPASSWORD=ffms psql -q -h localhost -U ffms -d ffms -v ON_ERROR_STOP=1 "${files[@]}"

dotnet build "$root/stubs/SqlServer" -c Release -v quiet -nologo >/dev/null
dotnet "$root/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" "$port" &
standin=$!
trap 'kill $standin 2>/dev/null || true' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.5; done

set +e
"$@"
exit $?
