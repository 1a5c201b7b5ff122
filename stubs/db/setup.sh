#!/bin/bash
# STAND-IN: this script stands for the rules engine's database server and for the Windows ODBC
# administrator. It sets up PostgreSQL in place of the engine's repository/history database and
# registers the ODBC data source "DORMENEX" the way QuaroRix looks for it:
#   - PostgreSQL: role dormenex (password dormenex), database dormenex, the tables of
#     schema.sql (dropped and recreated on every run), the assets of sample_project.xml as
#     maestro_asset rows, and the history rows of history.sql;
#   - unixODBC: the driver "DB2 stand-in (PostgreSQL Unicode)" in /etc/odbcinst.ini, with the
#     libraries of Debian's "PostgreSQL Unicode", and the DSN [DORMENEX] using it in
#     /etc/odbc.ini. The name holds DB2 so that the history queries take their DB2 form
#     (FETCH FIRST ROW ONLY, which PostgreSQL runs, where the other form uses SQL Server's TOP);
#   - Mono's registry (Registry.LocalMachine = /etc/mono/registry/LocalMachine, or
#     $MONO_REGISTRY_PATH/LocalMachine when that is set): SOFTWARE\ODBC\ODBC.INI and
#     SOFTWARE\ODBC\ODBCINST.INI keys, read by Utilities/ODBCHelper.cs.
# Run as root on Debian with postgresql, unixodbc and odbc-postgresql installed:
#   sudo bash stubs/db/setup.sh
# It is idempotent; a rerun gives the same, clean state (history times are relative to the run).
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
PG_VERSION="${PG_VERSION:-15}"
PG_CLUSTER="${PG_CLUSTER:-main}"
PG_PORT=5432
DSN=DORMENEX
DB=dormenex
DB_USER=dormenex
DB_PASSWORD=dormenex
ODBC_DRIVER="DB2 stand-in (PostgreSQL Unicode)"
ODBC_INI=/etc/odbc.ini
ODBCINST_INI=/etc/odbcinst.ini
REGISTRY_ROOT="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine"

if [ "$(id -u)" -ne 0 ]; then
    echo "setup.sh: run as root (sudo bash $0)" >&2
    exit 1
fi

# --- PostgreSQL ------------------------------------------------------------------------------
if ! pg_ctlcluster "$PG_VERSION" "$PG_CLUSTER" status >/dev/null 2>&1; then
    pg_ctlcluster "$PG_VERSION" "$PG_CLUSTER" start
fi
for _ in $(seq 1 50); do
    pg_isready -q -h localhost -p "$PG_PORT" && break
    sleep 0.2
done
pg_isready -q -h localhost -p "$PG_PORT" || { echo "setup.sh: PostgreSQL is not accepting connections" >&2; exit 1; }

as_postgres() { runuser -u postgres -- psql -X -q -v ON_ERROR_STOP=1 -p "$PG_PORT" "$@"; }

as_postgres -d postgres <<SQL
DO \$\$
BEGIN
    IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = '$DB_USER') THEN
        CREATE ROLE $DB_USER LOGIN PASSWORD '$DB_PASSWORD';
    ELSE
        ALTER ROLE $DB_USER LOGIN PASSWORD '$DB_PASSWORD';
    END IF;
END
\$\$;
SELECT 'CREATE DATABASE $DB OWNER $DB_USER ENCODING ''UTF8'' TEMPLATE template0'
WHERE NOT EXISTS (SELECT 1 FROM pg_database WHERE datname = '$DB') \gexec
ALTER DATABASE $DB OWNER TO $DB_USER;
SQL

# Everything else runs as the dormenex role over TCP, the way the ODBC driver connects.
as_dormenex() {
    PGPASSWORD="$DB_PASSWORD" PGOPTIONS="-c client_min_messages=warning" psql -X -q -v ON_ERROR_STOP=1 -h localhost -p "$PG_PORT" -U "$DB_USER" -d "$DB" "$@"
}

as_dormenex -f "$HERE/schema.sql"

# One maestro_asset row per asset element of the sample project: id and name from the element's
# attributes, latest = 1, content = the element's XML.
as_dormenex -v project="$(cat "$HERE/sample_project.xml")" <<'SQL'
BEGIN;
DELETE FROM maestro_asset;
INSERT INTO maestro_asset (id, name, type, latest, content)
SELECT (xpath('/*/@id', n))[1]::text,
       (xpath('/*/@name', n))[1]::text,
       k.type,
       1,
       n::text
FROM (SELECT xmlparse(DOCUMENT :'project') AS doc) AS p
CROSS JOIN (VALUES
    ('/project/event-objects/event-object',    3),
    ('/project/action-objects/action-object',  4),
    ('/project/rules/rule',                     6),
    ('/project/filters/filter',                 7),
    ('/project/action-bundles/action-bundle',   9),
    ('/project/event-bundles/event-bundle',    10),
    ('/project/processes/process',             13)
) AS k (path, type)
CROSS JOIN LATERAL unnest(xpath(k.path, p.doc)) AS n;
COMMIT;
SQL

as_dormenex -f "$HERE/history.sql"

# --- unixODBC: the driver in /etc/odbcinst.ini and the DSN in /etc/odbc.ini --------------------
# set_ini_section FILE SECTION: copies every section of FILE except an earlier [SECTION], then
# appends [SECTION] with the lines read from stdin.
set_ini_section() {
    local tmp_ini
    touch "$1"
    tmp_ini="$(mktemp)"
    awk -v section="[$2]" '
        /^[ \t]*\[/ { line = $0; gsub(/^[ \t]+|[ \t]+$/, "", line); skip = (tolower(line) == tolower(section)) }
        !skip { print }
    ' "$1" | sed -e :a -e '/^\n*$/{$d;N;ba' -e '}' > "$tmp_ini"
    {
        [ -s "$tmp_ini" ] && echo
        echo "[$2]"
        cat
    } >> "$tmp_ini"
    cat "$tmp_ini" > "$1"
    rm -f "$tmp_ini"
    chmod 644 "$1"
}

set_ini_section "$ODBCINST_INI" "$ODBC_DRIVER" <<INI
Description=PostgreSQL Unicode driver under a DB2 name (stubs/db/setup.sh)
Driver=psqlodbcw.so
Setup=libodbcpsqlS.so
INI

set_ini_section "$ODBC_INI" "$DSN" <<INI
Description=DORMENEX repository and history (PostgreSQL stand-in, stubs/db/setup.sh)
Driver=$ODBC_DRIVER
Servername=localhost
Port=$PG_PORT
Database=$DB
Username=$DB_USER
Password=$DB_PASSWORD
INI

# --- Mono registry: what the Windows ODBC administrator would have written ---------------------
# set_reg KEY NAME VALUE: sets a string value of KEY (backslash path below LocalMachine) in Mono's
# file registry: one folder per key, in lower case, holding values.xml. Other values are kept.
set_reg() {
    local dir file
    dir="$REGISTRY_ROOT/$(printf '%s' "$1" | tr '\\' '/' | tr '[:upper:]' '[:lower:]')"
    file="$dir/values.xml"
    mkdir -p "$dir"
    [ -s "$file" ] || printf '<values>\n</values>\n' > "$file"
    REG_NAME="$2" REG_VALUE="$3" perl -0777 -i -pe '
        sub esc { my $s = shift; $s =~ s/&/&amp;/g; $s =~ s/</&lt;/g; $s =~ s/>/&gt;/g;
                  $s =~ s/"/&quot;/g; $s =~ s/\x27/&apos;/g; return $s; }
        my $n = esc($ENV{REG_NAME}); my $v = esc($ENV{REG_VALUE});
        s{<value\s+name="\Q$n\E"[^>]*?(?:/>|>.*?</value>)\s*}{}s;
        s{</values>}{<value name="$n" type="string">$v</value>\n</values>};
    ' "$file"
}

set_reg 'SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers' "$ODBC_DRIVER" "Installed"
set_reg "SOFTWARE\\ODBC\\ODBCINST.INI\\$ODBC_DRIVER" Driver "psqlodbcw.so"

set_reg 'SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources' "$DSN" "$ODBC_DRIVER"
set_reg "SOFTWARE\\ODBC\\ODBC.INI\\$DSN" Driver "psqlodbcw.so"
set_reg "SOFTWARE\\ODBC\\ODBC.INI\\$DSN" Servername "localhost"
set_reg "SOFTWARE\\ODBC\\ODBC.INI\\$DSN" Port "$PG_PORT"
set_reg "SOFTWARE\\ODBC\\ODBC.INI\\$DSN" Database "$DB"

assets="$(as_dormenex -At -c 'select count(*) from maestro_asset')"
events="$(as_dormenex -At -c 'select count(*) from history_event')"
echo "DORMENEX stand-in ready: PostgreSQL $PG_VERSION/$PG_CLUSTER db $DB ($assets assets, $events history events), DSN $DSN in $ODBC_INI and $REGISTRY_ROOT"
