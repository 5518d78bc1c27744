#!/usr/bin/env bash
# Installs (when missing) and starts PostgreSQL, sets the postgres password to "postgres"
# for TCP login on 127.0.0.1:5432, and creates the databases membership and membership_test.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
SUDO=""; [ "$(id -u)" -ne 0 ] && SUDO="sudo"

if ! command -v pg_lsclusters >/dev/null 2>&1 || [ -z "$(ls /usr/lib/postgresql 2>/dev/null)" ]; then
  $SUDO apt-get update
  $SUDO apt-get install -y postgresql
fi

VER=$(ls /usr/lib/postgresql | sort -V | tail -1)
if ! pg_lsclusters -h | grep -q "^$VER main"; then
  $SUDO pg_createcluster "$VER" main
fi
if ! pg_lsclusters -h | grep "^$VER main" | grep -q online; then
  $SUDO pg_ctlcluster "$VER" main start
fi

as_pg() { (cd /tmp && $SUDO runuser -u postgres -- "$@"); }

for i in $(seq 1 30); do
  as_pg psql -p 5432 -tAc "select 1" >/dev/null 2>&1 && break
  sleep 1
done
as_pg psql -p 5432 -qc "ALTER USER postgres PASSWORD 'postgres';"
for db in membership membership_test; do
  if [ "$(as_pg psql -p 5432 -tAc "select 1 from pg_database where datname='$db'")" != "1" ]; then
    as_pg createdb -p 5432 "$db"
  fi
done
PGPASSWORD=postgres psql -h 127.0.0.1 -p 5432 -U postgres -d membership -tAc "select 'postgres ready on 127.0.0.1:5432'"
