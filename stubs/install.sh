#!/usr/bin/env bash
# Install step: the Debian packages both programs need, then what they look up on this machine:
# the HTML Help compiler and TortoiseProc stand-ins in Mono's registry, and the spelling dictionary.
# Run as root from anywhere, before or after the build.
set -euo pipefail
root=$(cd "$(dirname "$0")/.." && pwd)
bin="$root/bin"
if ! command -v mono >/dev/null || ! command -v chmcmd >/dev/null || ! command -v svn >/dev/null \
   || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null || [ ! -f /usr/share/dict/american-english ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel xvfb xauth fp-utils subversion wamerican >/dev/null
fi
csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\Software\Microsoft\HTML Help Workshop\", \"InstallDir\", \"$bin\");"
csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\software\classes\svn\shell\open\command\", \"\", \"$bin/TortoiseProc.exe /command:update /path:%1\");"
mkdir -p "$bin/dic"
cp /usr/share/dict/american-english "$bin/dic/en-US.dic"
