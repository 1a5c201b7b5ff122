#!/usr/bin/env bash
# Builds the solution and runs all tests: sets up the database stand-in and runs the tests under
# Xvfb with MONO_IOMAP=all (the tests start the SOAP stand-in when nothing listens at its address).
set -e
cd "$(dirname "$0")/.."

bash stubs/db/setup.sh
export MONO_IOMAP=all
xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test QuaroRix.slnx
