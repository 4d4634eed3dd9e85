#!/usr/bin/env bash
# Installs what the build and the tests need (Mono, MariaDB), starts MariaDB on 127.0.0.1 with a
# fresh test database, builds the solution and runs all tests.
set -euo pipefail
cd "$(dirname "$0")"

need=()
command -v mono >/dev/null || need+=(mono-devel)
command -v mysqld >/dev/null || command -v mariadbd >/dev/null || need+=(mariadb-server)
if [ ${#need[@]} -gt 0 ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq
  apt-get install -y -qq "${need[@]}" >/dev/null
fi

if ! mysqladmin -uroot status >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  (mysqld_safe --bind-address=127.0.0.1 --lower-case-table-names=1 >/dev/null 2>&1 &)
  for _ in $(seq 60); do mysqladmin -uroot status >/dev/null 2>&1 && break; sleep 1; done
fi
mysql -uroot <<'SQL'
DROP DATABASE IF EXISTS wws_test;
CREATE DATABASE wws_test CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'wws'@'127.0.0.1' IDENTIFIED BY 'wws';
CREATE USER IF NOT EXISTS 'wws'@'localhost' IDENTIFIED BY 'wws';
GRANT ALL ON *.* TO 'wws'@'127.0.0.1';
GRANT ALL ON *.* TO 'wws'@'localhost';
SQL
export WWS_TEST_CONNECTION="${WWS_TEST_CONNECTION:-Server=127.0.0.1;Port=3306;User ID=wws;Password=wws;Database=wws_test}"

dotnet build WWS.sln -v q -clp:ErrorsOnly -nologo
dotnet test tests/WWS.Tests/WWS.Tests.csproj --no-build -nologo
