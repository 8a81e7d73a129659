#!/bin/bash
# Usage: db.sh <database> [recreate]
# Starts PostgreSQL if needed, makes the role zallelio, and creates the database from
# src/VOfficeProject/App_Data/*.sql (in name order) when it is missing, or always with "recreate".
set -e
cd "$(dirname "$0")"
DB=${1:-zallelio}
pg_lsclusters -h | grep -q online || pg_ctlcluster 15 main start
as_pg() { if [ "$(id -u)" = 0 ]; then su postgres -c "$1"; else sudo -u postgres sh -c "$1"; fi; }
as_pg "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname='zallelio'\"" | grep -q 1 || \
  as_pg "psql -q -c \"CREATE ROLE zallelio LOGIN PASSWORD 'zallelio' CREATEDB\" -c \"ALTER ROLE zallelio SET search_path = dbo, public\""
export PGPASSWORD=zallelio
PSQL="psql -q -h 127.0.0.1 -U zallelio -v ON_ERROR_STOP=1"
if [ "$2" = recreate ]; then
  $PSQL -d postgres -c "DROP DATABASE IF EXISTS \"$DB\" WITH (FORCE)"
fi
if ! $PSQL -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname='$DB'" | grep -q 1; then
  $PSQL -d postgres -c "CREATE DATABASE \"$DB\" ENCODING 'UTF8' TEMPLATE template0"
  for f in src/VOfficeProject/App_Data/*.sql; do $PSQL -d "$DB" -f "$f" >/dev/null; done
fi
