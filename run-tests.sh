#!/usr/bin/env bash
# Installs what is missing (Debian packages), builds everything and runs all tests under Mono.
# The last line reads "N passed, N failed".
set -euo pipefail
cd "$(dirname "$0")"
need=""
for p in mono-devel libgdiplus xvfb xauth; do
	dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y $need
fi
dotnet build example/Example.csproj
dotnet build tests/Mivotor.Common.Controls.Tests/Mivotor.Common.Controls.Tests.csproj
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
rm -rf TestResults && mkdir -p TestResults
status=0
xvfb-run -a mono "$runner" tests/Mivotor.Common.Controls.Tests/bin/Debug/net48/Mivotor.Common.Controls.Tests.dll \
	-noshadow -parallel none -xml TestResults/results.xml || status=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('TestResults/results.xml').getroot().find('assembly')
print('%s passed, %s failed' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors', '0'))))
PY
exit $status
