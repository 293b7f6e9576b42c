#!/usr/bin/env bash
# Собирает решение и прогоняет все тесты; при необходимости поднимает временный PostgreSQL 15.
set -u
cd "$(dirname "$0")"
PGBIN=/usr/lib/postgresql/15/bin
if [ -z "${PRIVERO_TEST_DB:-}" ]; then
  tmp=$(mktemp -d)
  chmod 755 "$tmp"
  run=()
  if [ "$(id -u)" = 0 ]; then chown postgres "$tmp"; run=(runuser -u postgres --); fi
  port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1",0)); print(s.getsockname()[1])')
  "${run[@]}" "$PGBIN/initdb" -D "$tmp/data" -U postgres -A trust >/dev/null || exit 1
  "${run[@]}" "$PGBIN/pg_ctl" -D "$tmp/data" -l "$tmp/log" -w \
    -o "-h 127.0.0.1 -p $port -k $tmp -c max_connections=300" start >/dev/null || { cat "$tmp/log"; exit 1; }
  trap '"${run[@]}" "$PGBIN/pg_ctl" -D "$tmp/data" -m fast stop >/dev/null; rm -rf "$tmp"' EXIT
  export PRIVERO_TEST_DB="Host=127.0.0.1;Port=$port;Username=postgres;Database=postgres"
fi
dotnet test Backend.sln
