#!/usr/bin/env bash
# Installs MariaDB from Debian when it is missing, starts it, creates the databases galmevio
# (the program's) and galmevio_test (the tests') with their user, and loads schema.sql into
# both. It can run again: the schema keeps the data that is there.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
if ! command -v mariadbd >/dev/null 2>&1 && [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server
fi
if ! mariadb-admin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
    (setsid mariadbd-safe --user=mysql >/dev/null 2>&1 &)
    for _ in $(seq 60); do mariadb-admin ping --silent >/dev/null 2>&1 && break; sleep 1; done
fi
for db in galmevio galmevio_test; do
    mariadb -e "CREATE DATABASE IF NOT EXISTS $db CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;
        CREATE USER IF NOT EXISTS 'galmevio'@'localhost' IDENTIFIED BY 'galmevio';
        CREATE USER IF NOT EXISTS 'galmevio'@'127.0.0.1' IDENTIFIED BY 'galmevio';
        GRANT ALL ON $db.* TO 'galmevio'@'localhost';
        GRANT ALL ON $db.* TO 'galmevio'@'127.0.0.1';"
    mariadb --default-character-set=utf8mb4 "$db" < "$here/schema.sql"
done
