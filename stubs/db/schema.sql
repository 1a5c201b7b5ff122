-- STAND-IN: this file stands for the rules engine's repository and history database
-- (the engine's own database server is not available here). It holds only the tables and
-- columns that QuaroRix's SQL reads, with plain PostgreSQL types:
--   maestro_asset     repository: DORMENEXProject.LoadFromDatabase, and the rule-name
--                     subqueries of DORMENEXFilter.GetTotalNumberOfHits / GetLastEvaluation
--   history_event     DORMENEXBundle.GetTotalNumberOfHits / GetLastEventInstance, and the
--                     event-activity chart (rows of an event per time interval, by done_time)
--   history_rule      joined by every history query on event_instance_id
--   history_action    DORMENEXBundle.GetTotalNumberOfHits for action bundles
--   history_filter    DORMENEXFilter.GetTotalNumberOfHits / GetLastEvaluation
--   time_based_asset  DORMENEXMonitorScheme.PaintDrawingSpace (pending timed events/actions)
-- Loaded by stubs/db/setup.sh, which drops and recreates the tables on every run.

DROP TABLE IF EXISTS time_based_asset;
DROP TABLE IF EXISTS history_filter;
DROP TABLE IF EXISTS history_action;
DROP TABLE IF EXISTS history_rule;
DROP TABLE IF EXISTS history_event;
DROP TABLE IF EXISTS maestro_asset;

-- One row per stored version of an asset; the program reads "latest = 1" rows by type:
--   3 event object, 4 action object, 9 action bundle, 10 event bundle,
--   7 filter, 6 rule, 13 process (event flow).
-- content is the asset's XML element, exactly as in a project file.
CREATE TABLE maestro_asset (
    id      varchar(64)  NOT NULL,
    name    varchar(255) NOT NULL,
    type    integer      NOT NULL,
    latest  integer      NOT NULL DEFAULT 1,
    content text         NOT NULL
);
CREATE INDEX maestro_asset_type_latest ON maestro_asset (type, latest);
CREATE INDEX maestro_asset_id ON maestro_asset (id);

-- One row per event instance received (instance_id), of event bundle event_id.
CREATE TABLE history_event (
    instance_id varchar(64) NOT NULL,
    event_id    varchar(64) NOT NULL,
    stream_id   varchar(64) NOT NULL,
    done_time   timestamp   NOT NULL
);
CREATE INDEX history_event_event_time ON history_event (event_id, done_time);

-- One row per rule evaluated for an event instance.
CREATE TABLE history_rule (
    event_instance_id varchar(64) NOT NULL,
    rule_id           varchar(64) NOT NULL,
    stream_id         varchar(64) NOT NULL,
    done_time         timestamp   NOT NULL
);
CREATE INDEX history_rule_instance ON history_rule (event_instance_id);

-- One row per action bundle run by a rule for an event instance.
CREATE TABLE history_action (
    event_instance_id varchar(64) NOT NULL,
    rule_id           varchar(64) NOT NULL,
    action_id         varchar(64) NOT NULL,
    stream_id         varchar(64) NOT NULL,
    done_time         timestamp   NOT NULL
);

-- One row per filter evaluation of a rule for an event instance; evaluated is 1 (passed) or 0.
CREATE TABLE history_filter (
    event_instance_id varchar(64) NOT NULL,
    rule_id           varchar(64) NOT NULL,
    filter_id         varchar(64) NOT NULL,
    evaluated         integer     NOT NULL,
    stream_id         varchar(64) NOT NULL,
    create_time       timestamp   NOT NULL
);

-- Pending timed events/actions. content is a <timed-event .../> or <timed-action .../>
-- element as DORMENEXPendingBundle reads it. The column is "streamid" (no underscore),
-- as the program's query spells it.
CREATE TABLE time_based_asset (
    id       varchar(64) NOT NULL,
    streamid varchar(64) NOT NULL,
    content  text        NOT NULL
);
