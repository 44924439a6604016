# Complaints report site: ASP.NET Web Forms under Mono (fastcgi-mono-server4 behind nginx), on 127.0.0.1.
PORT ?= 8080
FCGI_PORT ?= 9000
TEST_PORT ?= 8181
TEST_FCGI_PORT ?= 9181
SITE = $(CURDIR)/src
STANDIN = $(SITE)/Bin/SqlServerStandIn.dll
DB = $(SITE)/App_Data/complaints.db

.PHONY: install build run test
install:
	apt-get update
	DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel mono-fastcgi-server4 nginx-light libmono-sqlite4.0-cil sqlite3

build: $(STANDIN) $(DB)

$(STANDIN): stubs/SqlServerStandIn.cs
	mkdir -p $(SITE)/Bin
	mcs -target:library -out:$@ -r:System.Data -r:Mono.Data.Sqlite $<

$(DB):
	sqlite3 $@ < $(SITE)/App_Data/schema.sql

tests/Tests.exe: tests/Tests.cs
	mcs -out:$@ -r:System.Data -r:Mono.Data.Sqlite -r:System.Web.Extensions $<

# host(run dir, site dir, port, fastcgi port): starts fastcgi-mono-server4 and nginx in the background;
# both stop when the recipe's shell ends
define host
mkdir -p $(1) && sed -e 's|@PORT@|$(3)|; s|@FCGI_PORT@|$(4)|; s|@RUN@|$(1)|' nginx.conf > $(1)/nginx.conf && \
{ fastcgi-mono-server4 /applications=/:$(2) /socket=tcp:127.0.0.1:$(4) > $(1)/fastcgi.log 2>&1 & echo $$! > $(1)/fastcgi.pid; } && \
nginx -p $(1) -e $(1)/nginx-error.log -c $(1)/nginx.conf && \
trap 'nginx -p $(1) -e $(1)/nginx-error.log -c $(1)/nginx.conf -s stop; kill $$(cat $(1)/fastcgi.pid)' EXIT && trap 'exit 130' INT TERM
endef

run: build
	$(call host,$(CURDIR)/.run/site,$(SITE),$(PORT),$(FCGI_PORT)) && \
	echo "Serving http://127.0.0.1:$(PORT)/ (Ctrl-C stops)" && tail -f $(CURDIR)/.run/site/fastcgi.log

test: build tests/Tests.exe
	rm -rf .run/test && mkdir -p .run/test && cp -r src .run/test/site && rm -f .run/test/site/App_Data/*.db .run/test/site/App_Data/*.txt
	$(call host,$(CURDIR)/.run/test,$(CURDIR)/.run/test/site,$(TEST_PORT),$(TEST_FCGI_PORT)) && \
	mono tests/Tests.exe http://127.0.0.1:$(TEST_PORT)/ $(CURDIR)/.run/test/site
