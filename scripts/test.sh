#!/usr/bin/env bash
# The test command: installs and starts PostgreSQL when needed, then builds the solution and runs every test project.
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/postgres.sh
dotnet build Membership.sln
dotnet test Membership.sln --no-build
