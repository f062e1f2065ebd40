#!/usr/bin/env bash
# The test command: installs what is missing, starts MariaDB (database udidb from the schema) and
# Xvfb, runs `dotnet test` on the solution under Mono (or, with the argument "example", the
# example), stops what it started, and returns the exit code. UDI_TEST_DB_PORT picks the database
# port (3306 by default).
set -u
cd "$(dirname "$0")"
need=""
command -v mono >/dev/null || need="$need mono-complete"
[ -e /usr/lib/libgdiplus.so ] || need="$need libgdiplus"
command -v mariadbd >/dev/null || need="$need mariadb-server"
command -v Xvfb >/dev/null || need="$need xvfb"
if [ -n "$need" ]; then
  apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need || exit 1
fi
export UDI_TEST_DB_PORT=${UDI_TEST_DB_PORT:-3306}
D=$(mktemp -d)
mariadb-install-db --user=root --datadir="$D/data" --auth-root-authentication-method=normal >"$D/install.log" 2>&1 || { cat "$D/install.log"; exit 1; }
mariadbd --user=root --datadir="$D/data" --socket="$D/sock" --port="$UDI_TEST_DB_PORT" --bind-address=127.0.0.1 >"$D/mariadb.log" 2>&1 &
DBPID=$!
for i in $(seq 60); do mariadb -S "$D/sock" -uroot -e 'SELECT 1' >/dev/null 2>&1 && break; sleep 1; done
mariadb -S "$D/sock" -uroot -e "CREATE DATABASE udidb CHARACTER SET utf8mb4;
  CREATE USER 'udi'@'127.0.0.1' IDENTIFIED BY 'udi'; CREATE USER 'udi'@'localhost' IDENTIFIED BY 'udi';
  GRANT ALL ON udidb.* TO 'udi'@'127.0.0.1'; GRANT ALL ON udidb.* TO 'udi'@'localhost';" || { cat "$D/mariadb.log"; exit 1; }
mariadb -S "$D/sock" -uroot udidb < UDI_API/udidb.sql || exit 1
# Xvfb takes the first free display and writes its number.
Xvfb -displayfd 3 -screen 0 1280x1024x24 3>"$D/display" >/dev/null 2>&1 &
XPID=$!
for i in $(seq 50); do [ -s "$D/display" ] && break; sleep 0.2; done
export DISPLAY=":$(head -n1 "$D/display")" MONO_IOMAP=all
if [ "${1:-}" = example ]; then
  { dotnet build example/Example.csproj -nologo >"$D/build.log" || { cat "$D/build.log"; false; }; } && mono example/bin/Debug/net48/Example.exe
else
  dotnet test UDI.slnx "$@"
fi
rc=$?
kill "$XPID" "$DBPID" 2>/dev/null
wait "$DBPID" 2>/dev/null
rm -rf "$D"
exit $rc
